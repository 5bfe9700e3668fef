/*
 * Data contract for one named server group in the XML config: a display name, a description and
 * the URLs to probe.
 */
using System;
using System.Xml.Serialization;

namespace BackendserverAvailabilityDiagnosis
{
    [Serializable]
    public class BackendServerGroup
    {
        [XmlArray("ArrayOfBackendServerUrl"), XmlArrayItem("BackendServerUrl")]
        public BackendServerUrl[] BackendServerUrls { get; set; } = new BackendServerUrl[0];
        public string Information { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
