using System.Collections.Generic;
using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    ///<summary>
    ///  Collection of executable applications
    ///
    /// Stops the Transaktion if one fails
    ///
    /// Checks if a transaction for this application is possible.
    ///</summary>
    [System.SerializableAttribute()]
    public class PreConditions
    {
        /// <summary>
        /// Commands to run before the tasks, listed in XML order.
        /// </summary>
        [XmlElement("execute", typeof(Execute))]
        public List<Execute> Executes = new List<Execute>();

        /// <summary>
        /// Processes that must be in the stated state before the change can start.
        /// </summary>
        [XmlElement("process", typeof(Process))]
        public List<Process> Processes = new List<Process>();
    }
}
