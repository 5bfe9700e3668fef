/*
 * Bundles the state of one run: the support package, session id, optional end time, zip parameters
 * and a file list. The file list starts with the additional paths, and the runner later adds the
 * package's resolved files to it.
 */
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreator.App.Domain;

public class CliSession
{
    public readonly SupportPackage SupportPackage;

    public CliSession(SupportPackage supportPackage,
        DateTime? endDateTime,
        IEnumerable<IFileInfo> additionalFilePaths,
        ZipParameters zipParameters,
        SessionId sessionId)
    {
        SupportPackage = supportPackage;
        SessionId = sessionId;
        EndDateTime = endDateTime;
        ZipParameters = zipParameters;
        AttachmentFileList = new AttachmentFileList();

        AttachmentFileList.AddAdditionalFilePaths(additionalFilePaths);
    }

    public AttachmentFileList AttachmentFileList { get; }

    public DateTime? EndDateTime { get; }

    public SessionId SessionId { get; }

    public ZipParameters ZipParameters { get; }
}
