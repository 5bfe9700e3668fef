using System;

namespace OpenIdConnect.Exceptions
{
    /// <summary>
    /// Exception thrown when access to UserInfo data fails.
    /// </summary>
    [Serializable]
    public class UserInfoAccessFailedException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public UserInfoAccessFailedException()
        {
        }
        /// <summary>
        /// Constructs a new UserInfoAccessFailedException from an error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        public UserInfoAccessFailedException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Constructs a new UserInfoAccessFailedException from an error message and inner exception.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public UserInfoAccessFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
