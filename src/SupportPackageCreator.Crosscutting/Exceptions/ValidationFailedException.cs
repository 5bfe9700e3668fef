/*
 * Defines an exception derived directly from Exception, with parameterless, message-only and
 * message-plus-inner-exception constructors for wrapping a lower-level error.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.Crosscutting.Exceptions;

[ExcludeFromCodeCoverage]
[Serializable]
public class ValidationFailedException : Exception
{
    public ValidationFailedException()
    {
    }

    public ValidationFailedException(string message) : base(message)
    {
    }

    public ValidationFailedException(string message, Exception inner) : base(message, inner)
    {
    }
}
