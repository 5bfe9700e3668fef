/*
 * One probe target from the config: an address and a port, plus a check status that is kept out of
 * the XML and set at run time.
 */
using System;
using System.Xml.Serialization;

namespace BackendserverAvailabilityDiagnosis
{
    [Serializable]
    public class BackendServerUrl
    {
        [XmlElement("ActualUrl")]
        public string ActualUrl { get; set; } = string.Empty;

        /// <summary>
        /// Falls back to ActualUrl when VisibleUrl is blank; only the report shows it, while the
        /// probe uses ActualUrl.
        /// </summary>
        [XmlIgnore]
        public string BestUrl
        {
            get
            {
                return string.IsNullOrWhiteSpace(VisibleUrl) ? ActualUrl : VisibleUrl;
            }
        }

        [XmlElement("Port")]
        public int Port { get; set; }

        [XmlIgnore]
        public BackendServerStatus ServerStatus { get; set; } = BackendServerStatus.Unknown;

        [XmlElement("VisibleUrl")]
        public string VisibleUrl { get; set; } = string.Empty;
    }
}
