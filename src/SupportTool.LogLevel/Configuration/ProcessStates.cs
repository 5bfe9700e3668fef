using System.Xml.Serialization;

namespace SupportTool.LogLevel.Configuration
{
    /// <summary>
    ///  Describes the state of the process.
    /// </summary>
    /// <FirstResult>STOPPED</FirstResult>
    /// <SecondResult>RUNNING</SecondResult>
    public enum ProcessStates {
        /// <summary>
        /// Parsed from the XML status attribute by member name, so the values must be written in
        /// upper case.
        /// </summary>
        STOPPED,
        RUNNING
    }
}
