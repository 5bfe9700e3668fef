using System.Collections.Generic;
using System.Linq;

namespace SupportTool.LogLevel.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    ///   Define a class that offers properties to get the xml values and
    ///   after serialization enable the class(es) to be used in order to
    ///   iterate on the xml content.
    /// </summary>
    [XmlRoot("LogLevelConfiguration",
        Namespace = "",
        IsNullable = false)]
    public class LogLevelConfiguration
    {
        /// <summary>
        /// Derived from the loglevel elements, so it is not serialized; order and duplicates follow
        /// the XML.
        /// </summary>
        [XmlIgnore] 
        public List<int> LogLevels => LogLevel.Select(logLevel => logLevel.Level).ToList();

        /// <summary>
        /// Returns the first entry with a matching level, or null when none matches; later
        /// duplicates are never returned.
        /// </summary>
        public LogLevel GetLogLevelConfiguration(int logLevel)
        {
            return this.LogLevel.FirstOrDefault(level => level.Level.Equals(logLevel));
        }

        [XmlElement("loglevel", typeof(LogLevel))]
        public List<LogLevel> LogLevel = new List<LogLevel>();
    }
}
