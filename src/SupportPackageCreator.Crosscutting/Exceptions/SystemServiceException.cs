/*
 * Defines an exception derived directly from Exception, with parameterless, message-only and
 * message-plus-inner-exception constructors for wrapping a lower-level error.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.Crosscutting.Exceptions;

[ExcludeFromCodeCoverage]
[Serializable]
public class SystemServiceException : Exception
{
    public SystemServiceException()
    {
    }

    public SystemServiceException(string message) : base(message)
    {
    }

    public SystemServiceException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
