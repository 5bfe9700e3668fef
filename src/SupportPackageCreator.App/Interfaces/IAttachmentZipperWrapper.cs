/*
 * Zips files into either one archive or several segments, returning the resulting path or paths.
 */
using SupportPackageCreator.App.Domain;
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreator.App.Interfaces;

public interface IAttachmentZipperWrapper
{
    Task<string> CreateSingleZip(IEnumerable<IFileInfo> filePaths, ZipParameters zipParameters);

    Task<IEnumerable<string>> ZipFiles(IEnumerable<IFileInfo> filePaths, ZipParameters zipParameters);
}
