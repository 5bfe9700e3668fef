/*
 * Exception raised when a file at the target archive path cannot be deleted.
 * TargetSingleZipFileRemover throws it with the underlying error attached as the inner exception.
 */
using System.Diagnostics.CodeAnalysis;
namespace AttachmentZipper.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class TargetArchiveCannotBeRemovedException : Exception
    {
        public TargetArchiveCannotBeRemovedException() { }
        public TargetArchiveCannotBeRemovedException(string message) : base(message) { }
        public TargetArchiveCannotBeRemovedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
