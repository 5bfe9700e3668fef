using System.Collections.Generic;
using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    ///<summary>
    ///  Collection of executable applications
    ///
    ///  If one fails, return
    ///
    ///  Executed after Tasks. These Applications must not fail otherwhise the LoglevelChanger tries a rollback.
    ///</summary>
    [System.SerializableAttribute()]
    public class PostConditions
    {
        /// <summary>
        /// Commands run after the tasks; the XML may list any number of them, including none.
        /// </summary>
        [XmlElement("execute", typeof(Execute))]
        public List<Execute> Executes = new List<Execute>();
    }
}
