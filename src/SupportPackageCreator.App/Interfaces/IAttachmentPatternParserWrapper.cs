/*
 * Resolves a package's file sets into concrete files for one session and the given vehicle id.
 */
using SupportPackageCreator.App.Domain;
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreator.App.Interfaces;

public interface IAttachmentPatternParserWrapper
{
    IEnumerable<IFileInfo> ConvertFileSetsToPaths(IEnumerable<FileSet> fileSets, SessionId sessionId,
        string vehicleId);
}
