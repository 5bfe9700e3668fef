/*
 * Readies the place where a target archive will be written. It takes the directory part of the
 * full path, makes sure that directory exists, and then removes any file already at that path.
 * Path handling, directory creation and removal are each delegated to injected collaborators, so
 * this class only decides which parts of the path they get and the order they run in.
 */
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper.Interfaces;
namespace AttachmentZipper.Engine.TargetDirectoryPreparations;
public class TargetDirectoryPreparer : ITargetDirectoryPreparer
{
    private readonly IPath _pathInstance;
    private readonly IDirectoryCreator _directoryCreator;
    private readonly ITargetSingleZipFileRemover _singleZipFileRemover;
    private readonly ILogger<TargetDirectoryPreparer> _logger;
    public TargetDirectoryPreparer(
        IPath pathInstance, 
        IDirectoryCreator directoryCreator,
        ITargetSingleZipFileRemover singleZipFileRemover, 
        ILoggerFactory loggerFactory)
    {
        _pathInstance = pathInstance;
        _directoryCreator = directoryCreator;
        _singleZipFileRemover = singleZipFileRemover;
        _logger = loggerFactory.CreateLogger<TargetDirectoryPreparer>();
    }
    public void Prepare(string targetFileFullPath)
    {
        _logger.LogTrace("TargetDirectoryPreparer: Prepare()");
        var targetDirectory = _pathInstance.GetDirectoryName(targetFileFullPath);
        // The folder is ensured before removal so it exists for the later write. With
        // TargetSingleZipFileRemover, a failed delete surfaces here as
        // TargetArchiveCannotBeRemovedException and stops preparation.
        _directoryCreator.CreateDirectory(targetDirectory);
        _singleZipFileRemover.Remove(targetFileFullPath);
    }
}
