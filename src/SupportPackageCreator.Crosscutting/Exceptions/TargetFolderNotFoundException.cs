/*
 * Defines an exception derived directly from Exception, with parameterless, message-only and
 * message-plus-inner-exception constructors for wrapping a lower-level error.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.Crosscutting.Exceptions;

[ExcludeFromCodeCoverage]
[Serializable]
public class TargetFolderNotFoundException : Exception
{
    public TargetFolderNotFoundException()
    {
    }

    public TargetFolderNotFoundException(string message) : base(message)
    {
    }

    public TargetFolderNotFoundException(string message, Exception inner) : base(message, inner)
    {
    }
}
