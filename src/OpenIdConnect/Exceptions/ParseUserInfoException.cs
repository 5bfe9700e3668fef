using System;
using System.Diagnostics.CodeAnalysis;

namespace OpenIdConnect.Exceptions
{
    /// <summary>
    /// Exception thrown when there is an error in parsing UserInfo data, typically received from an identity service.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class ParseUserInfoException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ParseUserInfoException()
        {
        }
        /// <summary>
        /// Constructs a new ParseUserInfoException from an error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        public ParseUserInfoException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Constructs a new ParseUserInfoException from an error message and inner exception.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ParseUserInfoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
