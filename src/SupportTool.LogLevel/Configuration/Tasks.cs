using System.Collections.Generic;
using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    using System.Runtime.CompilerServices;

    /// <summary>
    ///   Collection of executable applications
    /// </summary>
    [System.SerializableAttribute()]
    public class Tasks
    {
        /// <summary>
        ///  Gets or sets the Copies. 
        ///  </summary>
        [XmlElement("copy", typeof(Copy))]
        public List<Copy> Copies = new List<Copy>();
        
        /// <summary>
        /// Copy and execute elements go into separate lists, so their relative order in the XML is
        /// not kept.
        /// </summary>
        [XmlElement("execute", typeof(Execute))]
        public List<Execute> Executes = new List<Execute>();
    }
}
