using AttachmentZipper.Dto;
using AttachmentZipper.Engine.SingleArchive;
using AttachmentZipper.Engine.TargetDirectoryPreparations;
using AttachmentZipper.Factories;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;

namespace AttachmentZipper.Engine;

/// <summary>
/// The split never passes maxSegmentSizeInBytes by its estimates.
/// </summary>
public class FileZipperEngine : IFileZipperEngine
{
    /// <summary>
    /// Kept free in every part for the supportpackageinfo.xml, the optional data's headers and the
    /// archive's directory end.
    /// </summary>
    private const long PartReserveInBytes = 4096;

    private readonly ISingleArchiveCreator _singleArchiveCreator;
    private readonly ISpInfoFactory _spInfoFactory = new SpInfoFactory();
    private readonly IFileInfoFactory _fileInfoFactory = new FileInfoFactoryWrap();
    private readonly ITargetDirectoryPreparer _targetDirectoryPreparer;

    public FileZipperEngine(ISingleArchiveCreator singleArchiveCreator, ITargetDirectoryPreparer targetDirectoryPreparer)
    {
        _singleArchiveCreator = singleArchiveCreator;
        _targetDirectoryPreparer = targetDirectoryPreparer;
    }

    public void CreateSingleZip(IEnumerable<IFileInfo> sourceFiles, string targetFileFullPath, OptionalData optionalData)
    {
        _targetDirectoryPreparer.Prepare(targetFileFullPath);
        _singleArchiveCreator.Create(sourceFiles, targetFileFullPath, optionalData);
    }

    /// <summary>
    /// Files are taken in order into a part until the next one would pass the segment size; the
    /// parts are named after the target with "_1", "_2", ... and the optional data go into the
    /// first. A file too big for any part is left out.
    /// </summary>
    public IEnumerable<IFileInfo> CreateZip(IEnumerable<IFileInfo> sourceFiles, string targetFileFullPath, long maxSegmentSizeInBytes, string supportPackageId, OptionalData optionalData)
    {
        // This matches the condition under which the device info file is written, so only a file
        // that will be added is counted.
        long optionalDataSize = string.IsNullOrEmpty(optionalData.DeviceInfoFilePath) || !File.Exists(optionalData.DeviceInfoFilePath)
            ? 0
            : _singleArchiveCreator.GetMaxArchiveSize(_fileInfoFactory.Create(optionalData.DeviceInfoFilePath!));
        // Starts with one empty part, so empty input still yields one archive carrying the
        // optional data.
        List<List<IFileInfo>> parts = [[]];
        // Only the first part carries the optional data, so only its budget includes them. With a
        // 10000-byte segment and a 1000-byte device info estimate, it starts at 5096.
        long partSize = PartReserveInBytes + optionalDataSize;

        foreach (var sourceFile in sourceFiles)
        {
            long fileSize = _singleArchiveCreator.GetMaxArchiveSize(sourceFile);
            // Such a file is skipped without a log entry.
            if (PartReserveInBytes + fileSize > maxSegmentSizeInBytes)
            {
                continue;
            }

            // Later parts start from the reserve alone.
            if (partSize + fileSize > maxSegmentSizeInBytes)
            {
                parts.Add([]);
                partSize = PartReserveInBytes;
            }

            // Files keep their input order across parts.
            parts[parts.Count - 1].Add(sourceFile);
            partSize += fileSize;
        }

        // The total sums raw lengths of included files, not estimates, and leaves out skipped
        // ones.
        long totalSize = parts.Sum(part => part.Sum(file => file.Length));
        string directory = Path.GetDirectoryName(targetFileFullPath) ?? string.Empty;
        string baseName = Path.GetFileNameWithoutExtension(targetFileFullPath);
        List<IFileInfo> result = [];

        for (int i = 0; i < parts.Count; i++)
        {
            // The target's extension is dropped: "out/pkg.tar" gives "out/pkg_1.zip",
            // "out/pkg_2.zip".
            string partPath = Path.Combine(directory, $"{baseName}_{i + 1}.zip");
            _targetDirectoryPreparer.Prepare(partPath);
            // The part count is known before any part is written, so every part states the same
            // total.
            var spInfo = _spInfoFactory.CreateSupportPackageZipInfo(parts.Count, i + 1, supportPackageId, totalSize, parts[i].Sum(file => file.Length));
            _singleArchiveCreator.Create(parts[i], partPath, i == 0 ? optionalData : null, spInfo);
            result.Add(_fileInfoFactory.Create(partPath));
        }

        return result;
    }
}
