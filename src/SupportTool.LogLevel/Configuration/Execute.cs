namespace SupportTool.LogLevel.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    ///   Define a class that offers properties to get the xml values and
    ///   after serialization enable the class(es) to be used in order to
    ///   iterate on the xml content.
    /// </summary>
    [System.SerializableAttribute()]
    public class Execute
    {
        /// <summary>
        /// Gets or sets the Binary.
        /// </summary>
        [XmlAttribute("binary")]
        public string Binary { get; set; }

        /// <summary>
        /// Gets or sets the Parameters.
        /// </summary>
        [XmlText]
        public string Parameter { get; set; }

        /// <summary>
        /// Gets or sets the Execute is waiting until task is finished
        /// </summary>
        [XmlAttribute("wait-for-exit")]
        public bool WaitForExit { get; set; }
    }
}
