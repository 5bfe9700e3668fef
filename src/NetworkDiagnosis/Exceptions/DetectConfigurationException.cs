using System;

namespace NetworkDiagnosis.Exceptions
{
    /// <summary>
    /// Exception to throw when there is a problem detecting the configuration.
    /// </summary>
    internal class DetectConfigurationException : Exception
    {
        /// <summary>
        /// Creates a new DetectConfigurationException.
        /// </summary>
        /// <param name="message">The message to include.</param>
        /// <param name="innerException">The inner exception.</param>
        internal DetectConfigurationException(string message, Exception innerException)
            : base(message, innerException) 
        { 
        }
    }
}
