/*
 * Builds a new FileZipperEngine on every GetEngine call. It reads the application settings from
 * the default JSON file and creates a single archive creator sized by the configured per-archive
 * limit in MB. It then wires a target directory preparer over the real path, directory and file
 * wrappers. Because settings are read again on each call, edits to the file affect the next engine
 * built.
 */
using AttachmentZipper.Configuration;
using AttachmentZipper.Engine;
using AttachmentZipper.Engine.SingleArchive;
using AttachmentZipper.Engine.TargetDirectoryPreparations;
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper;
namespace AttachmentZipper.Factories;
public class EngineFactory : IEngineFactory
{
    public IFileZipperEngine GetEngine(ILoggerFactory loggerFactory)
    {
        // Throws when AttachmentZipperSettings.json or its Settings section is missing.
        var applicationSettings = ApplicationSettingsReader.GetAllApplicationSettingsFromConfigFile();
        var singleArchiveCreator = GetSingleArchiveCreator(applicationSettings.SingleArchiveFileSizeLimitInMB, loggerFactory);
        var targetDirectoryPreparer = new TargetDirectoryPreparer(
            new PathWrap(),
            new DirectoryCreator(new DirectoryWrap()),
            new TargetSingleZipFileRemover(new FileWrap(), loggerFactory),
            loggerFactory);
        return new FileZipperEngine(singleArchiveCreator, targetDirectoryPreparer);
    }
    private ISingleArchiveCreator GetSingleArchiveCreator(int singleArchiveFileSizeLimitInMb, ILoggerFactory loggerFactory)
    {
        return new SingleArchiveCreator(singleArchiveFileSizeLimitInMb, loggerFactory);
    }
}
