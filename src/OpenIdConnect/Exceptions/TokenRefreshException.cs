using System;
using OpenIdConnect.Enums;

namespace OpenIdConnect.Exceptions
{
    /// <summary>
    /// Exception thrown when there is an issue refreshing an access token.
    /// </summary>
    [Serializable]
    public class TokenRefreshException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TokenRefreshException()
        {
        }
        /// <summary>
        /// Constructs a new TokenRefreshException from a refresh token result.
        /// </summary>
        /// <param name="refreshTokenResult">The refresh token result.</param>
        public TokenRefreshException(RefreshTokenResult refreshTokenResult)
        {
            // No message is passed, so Message holds the framework's default text; handlers should
            // branch on RefreshTokenResult instead. The string-only constructors leave this
            // property at its type's default value.
            RefreshTokenResult = refreshTokenResult;
        }
        /// <summary>
        /// Constructs a new TokenRefreshException from a refresh token result and inner exception.
        /// </summary>
        /// <param name="refreshTokenResult">The refresh token result.</param>
        /// <param name="innerException">The inner exception.</param>
        public TokenRefreshException(RefreshTokenResult refreshTokenResult, Exception innerException)
            : base("", innerException)
        {
            // Unlike the constructor above, this passes an empty message, so Message is empty
            // rather than default text. The outcome is in RefreshTokenResult and the cause in
            // InnerException.
            RefreshTokenResult = refreshTokenResult;
        }
        /// <summary>
        /// Constructs a new TokenRefreshException from an error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        public TokenRefreshException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Constructs a new TokenRefreshException from an error message and inner exception.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public TokenRefreshException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        /// <summary>
        /// Gets the refresh token result associated with the exception.
        /// </summary>
        public RefreshTokenResult RefreshTokenResult { get; }
    }
}
