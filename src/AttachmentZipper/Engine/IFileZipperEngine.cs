using AttachmentZipper.Dto;
using SupportToolSystemWrapper.Interfaces;

namespace AttachmentZipper.Engine;

public interface IFileZipperEngine
{
    void CreateSingleZip(IEnumerable<IFileInfo> sourceFiles, string targetFileFullPath, OptionalData optionalData);

    /// <summary>
    /// Returns the archives written, in order; each carries a supportpackageinfo.xml.
    /// </summary>
    IEnumerable<IFileInfo> CreateZip(IEnumerable<IFileInfo> sourceFiles, string targetFileFullPath, long maxSegmentSizeInBytes, string supportPackageId, OptionalData optionalData);
}
