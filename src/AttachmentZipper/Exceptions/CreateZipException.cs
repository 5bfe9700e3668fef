/*
 * Exception type for failures while creating a zip archive, offering the three standard exception
 * constructors.
 */
using System.Diagnostics.CodeAnalysis;
namespace AttachmentZipper.Exceptions;
[Serializable]
[ExcludeFromCodeCoverage]
public class CreateZipException : Exception
{
    public CreateZipException() { }
    public CreateZipException(string message) : base(message) { }
    public CreateZipException(string message, Exception inner) : base(message, inner) { }
}
