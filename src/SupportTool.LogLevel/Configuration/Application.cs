using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    /// <summary>
    ///  There are two types of applications. 
    /// - Kernel
    /// or
    /// - Applications 
    /// </summary>
    [System.SerializableAttribute()]
    public class Application
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the PostConditions.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("postconditions")]
        public PostConditions PostConditions { get; set; }

        /// <summary>
        /// Gets or sets the PreConditions.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("preconditions")]
        public PreConditions PreConditions { get; set; }

        /// <summary>
        /// Gets or sets the Tasks.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("tasks")]
        public Tasks Tasks { get; set; }

    }
}
