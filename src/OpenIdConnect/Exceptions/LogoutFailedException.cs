using System;

namespace OpenIdConnect.Exceptions
{
    /// <summary>
    /// Exception thrown when the OpenID Connect logout process fails.
    /// </summary>
    [Serializable]
    public class LogoutFailedException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LogoutFailedException()
        {
        }
        /// <summary>
        /// Constructs a new LogoutFailedException from an error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        public LogoutFailedException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Constructs a new LogoutFailedException from an error message and inner exception.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public LogoutFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
