/*
 * Internal exception type whose three constructors pass an optional message and inner exception
 * straight to Exception, adding no state of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace OpenIdConnect.Internals
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    class OauthException : Exception
    {
        public OauthException()
        {
        }

        public OauthException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its details and stack trace survive
        /// when it is rethrown as this type.
        /// </summary>
        public OauthException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
