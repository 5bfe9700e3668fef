/*
 * Deletes a file already at the target archive path so that a new archive can take its place, and
 * does nothing when no file is there. Any failure, whether from the existence check or the delete
 * itself, is logged and rethrown as TargetArchiveCannotBeRemovedException. The original error is
 * kept as the inner exception, so callers only need to catch that one type.
 */
using AttachmentZipper.Exceptions;
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper.Interfaces;
namespace AttachmentZipper.Engine.TargetDirectoryPreparations
{
    public class TargetSingleZipFileRemover : ITargetSingleZipFileRemover
    {
        private readonly IFile _fileInstance;
        private readonly ILogger _logger;
        public TargetSingleZipFileRemover(IFile fileInstance, ILoggerFactory loggerFactory)
        {
            _fileInstance = fileInstance;
            _logger = loggerFactory.CreateLogger<TargetSingleZipFileRemover>();
        }
        public void Remove(string targetFileFullPath)
        {
            try
            {
                // The existence check sits inside the outer try, so an exception thrown by Exists
                // is also logged and wrapped.
                if (_fileInstance.Exists(targetFileFullPath))
                {
                    try
                    {
                        _fileInstance.Delete(targetFileFullPath);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, $"Cannot remove target archive {targetFileFullPath}.");
                        throw new TargetArchiveCannotBeRemovedException($"Cannot remove target archive {targetFileFullPath}.", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch also receives the exception thrown by the inner catch. A failed
                // delete is therefore logged twice, and the resulting exception nests twice: outer
                // TargetArchiveCannotBeRemovedException, then the inner one, then the original
                // error.
                _logger.LogError(ex, $"Cannot remove target single file: {targetFileFullPath}.");
                throw new TargetArchiveCannotBeRemovedException($"Cannot remove target single file: {targetFileFullPath}.", ex);
            }
        }
    }
}
