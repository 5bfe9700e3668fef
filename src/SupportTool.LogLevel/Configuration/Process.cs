using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    /// <summary>
    ///   Define a class that offers properties to get the xml values and
    ///   after serialization enable the class(es) to be used in order to
    ///   iterate on the xml content.
    /// </summary>
    [System.SerializableAttribute()]
    public class Process
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Status.
        /// </summary>
        [XmlAttribute("status")]
        public ProcessStates Status { get; set; }
    }
}
