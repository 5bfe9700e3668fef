using AttachmentZipper.Dto;
using SupportToolSystemWrapper.Interfaces;

namespace AttachmentZipper.Engine.SingleArchive;

/// <summary>
/// Writes one archive: the files, the optional data and, if given, the supportpackageinfo.xml.
/// </summary>
public interface ISingleArchiveCreator
{
    void Create(IEnumerable<IFileInfo> sourceFiles, string targetFileFullPath, OptionalData? optionalData, SupportPackageInfo? supportPackageInfo = null);

    /// <summary>
    /// The bytes the file is expected to take in an archive at most, headers included.
    /// </summary>
    long GetMaxArchiveSize(IFileInfo sourceFile);
}
