/*
 * Resolves domain file sets into concrete file infos for one session and vehicle. It first maps
 * them into the pattern-parser library's FileSet type through the injected converter, then lets
 * the library converter expand them.
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Interfaces;
using AttachmentPatternParser;
using SupportToolSystemWrapper.Interfaces;
using FileSet = SupportPackageCreator.App.Domain.FileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper;

public class AttachmentPatternParserWrapper : IAttachmentPatternParserWrapper
{
    private readonly ISupportPackageFileSetsToPathsConverter _supportPackageFileSetsToPathsConverter;

    private readonly IFileSetConverter _fileSetConverter;

    public AttachmentPatternParserWrapper(IFileSetConverter fileSetConverter)
    {
        _fileSetConverter = fileSetConverter;
        _supportPackageFileSetsToPathsConverter = new SupportPackageFileSetsToPathsConverter();
    }

    public IEnumerable<IFileInfo> ConvertFileSetsToPaths(IEnumerable<FileSet> fileSets, SessionId sessionId,  string vehicleId)
    {
        var attachmentPatternParserFileSets =  _fileSetConverter.ToAttachmentPatternParserFileSets(fileSets);

        // ReplacementInfos hands the raw session id string and the vehicle id to the library
        // alongside the converted sets, for use while expanding them into paths.
        return _supportPackageFileSetsToPathsConverter.GetPaths(attachmentPatternParserFileSets, new AttachmentPatternParser.SupportPackageFileSetsConverterEngine.ReplacementInfos(sessionId.Id, vehicleId));
    }
}
