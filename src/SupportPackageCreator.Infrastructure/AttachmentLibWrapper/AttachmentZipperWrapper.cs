/*
 * Zips file lists through the attachment library's FileZipper, running its blocking work on the
 * thread pool so callers can await it. One method writes a single archive and returns its target
 * path. The other may write several segments, each bounded by the maximum segment size, and
 * returns their full paths.
 */
using FileZipper = AttachmentZipper.FileZipper;
using System.Threading.Tasks;
using SupportPackageCreator.App.Interfaces;
using SupportToolSystemWrapper.Interfaces;
using Microsoft.Extensions.Logging;
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper;

public class AttachmentZipperWrapper : IAttachmentZipperWrapper
{
    private ILoggerFactory _loggerFactory;
    public AttachmentZipperWrapper(ILoggerFactory loggerFactory)
    {
        _loggerFactory = loggerFactory;
    }

    public async Task<string> CreateSingleZip(IEnumerable<IFileInfo> filePaths, ZipParameters zipParameters)
    {
        // A new zipper is built for each call; only the logger factory is shared between calls.
        var fileZipper = new FileZipper(_loggerFactory);
        return await Task.Run(() =>
        {
            fileZipper.CreateSingleZip(filePaths, zipParameters.TargetFilePath, zipParameters.Args , zipParameters.Fin, zipParameters.Readme, zipParameters.DeviceInfoFilePath);
            return zipParameters.TargetFilePath;
        });
    }

    public async Task<IEnumerable<string>> ZipFiles(IEnumerable<IFileInfo> filePaths, ZipParameters zipParameters)
    {
        var fileZipper = new FileZipper(_loggerFactory);
        var fileInfos = await Task.Run(() =>
        {
            return fileZipper.CreateZip(filePaths, zipParameters.TargetFilePath, zipParameters.MaxSegmentSize, zipParameters.SupportPackageId.Id, zipParameters.Args, zipParameters.Fin, zipParameters.Readme, zipParameters.DeviceInfoFilePath);
        });
        // Select is lazy, so the full names are read only when the caller enumerates the result.
        return fileInfos.Select(fi =>
        {
            return fi.FullName;
        });
    }
}
