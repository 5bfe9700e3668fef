using SupportToolSystemWrapper.Interfaces;

namespace AttachmentZipper;

/// <summary>
/// Zips support package files, into one archive or split into archives of a maximum size.
/// </summary>
public interface IFileZipper
{
    void CreateSingleZip(
        IEnumerable<IFileInfo> sourceFiles,
        string targetFileFullPath,
        string? args = null,
        string? fin = null,
        string? readme = null,
        string? deviceInfoFilePath = null);

    IEnumerable<IFileInfo> CreateZip(
        IEnumerable<IFileInfo> sourceFiles,
        string targetFileFullPath,
        int? maxSegmentSizeInBytes,
        string supportPackageId,
        string? args = null,
        string? fin = null,
        string? readme = null,
        string? deviceInfoFilePath = null);
}
