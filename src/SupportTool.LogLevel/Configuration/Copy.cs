using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    ///<summary>
    ///  Describes Copy instruction For config file
    ///</summary>
    [System.SerializableAttribute()]
    public class Copy
    {
        /// <summary>
        /// Gets or sets the Source.
        /// </summary>
        [XmlAttribute("source")]
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the Target.
        /// </summary>
        [XmlAttribute("target")]
        public string Target { get; set; }

    }
}
