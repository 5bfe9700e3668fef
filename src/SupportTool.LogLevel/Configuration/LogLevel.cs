using System.Collections.Generic;
using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    /// <summary>
    /// One selectable level and the applications to process for it.
    /// </summary>
    [System.SerializableAttribute()]
    public class LogLevel
    {
        public LogLevel()
        {
            // Level is 0 when the XML omits the level attribute.
            Level = 0;
        }

        /// <summary>
        /// Gets or sets the Level
        /// </summary>
        [XmlAttribute("level")]
        public int Level { get; set; }

        /// <summary>
        ///  Gets or set the Applications. There are two types of applications. Kernel and Applications 
        /// </summary>
        [XmlElement("application", typeof(Application))]
        public List<Application> Applications = new List<Application>();
    }
}
