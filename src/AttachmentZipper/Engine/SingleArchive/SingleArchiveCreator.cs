using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;
using AttachmentZipper.Dto;
using AttachmentZipper.Exceptions;
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper.Interfaces;

namespace AttachmentZipper.Engine.SingleArchive;

public class SingleArchiveCreator : ISingleArchiveCreator
{
    public const string SupportPackageInfoFileName = "supportpackageinfo.xml";

    private readonly long _fileSizeLimitInBytes;
    private readonly ILogger _logger;

    public SingleArchiveCreator(int singleArchiveFileSizeLimitInMB, ILoggerFactory loggerFactory)
    {
        _fileSizeLimitInBytes = singleArchiveFileSizeLimitInMB * 1024L * 1024L;
        _logger = loggerFactory.CreateLogger<SingleArchiveCreator>();
    }

    /// <summary>
    /// Files are added in the given order while their sizes stay within the archive's size limit;
    /// a file that would pass it is left out and logged. Entries keep the file's full path, so
    /// files of the same name from different folders do not collide.
    /// </summary>
    public void Create(IEnumerable<IFileInfo> sourceFiles, string targetFileFullPath, OptionalData? optionalData, SupportPackageInfo? supportPackageInfo = null)
    {
        try
        {
            using var archive = ZipFile.Open(targetFileFullPath, ZipArchiveMode.Create);
            long addedBytes = 0;

            foreach (var sourceFile in sourceFiles)
            {
                if (addedBytes + sourceFile.Length > _fileSizeLimitInBytes)
                {
                    _logger.LogWarning($"File {sourceFile.FullName} not added: the archive would exceed {_fileSizeLimitInBytes} bytes.");
                    continue;
                }

                AddFile(archive, sourceFile.FullName, GetEntryName(sourceFile.FullName));
                addedBytes += sourceFile.Length;
            }

            AddText(archive, "args.txt", optionalData?.Args);
            AddText(archive, "fin.txt", optionalData?.Fin);
            AddText(archive, "readme.txt", optionalData?.Readme);
            if (!string.IsNullOrEmpty(optionalData?.DeviceInfoFilePath) && File.Exists(optionalData!.DeviceInfoFilePath))
            {
                AddFile(archive, optionalData.DeviceInfoFilePath!, Path.GetFileName(optionalData.DeviceInfoFilePath));
            }

            if (supportPackageInfo != null)
            {
                using var writer = new StreamWriter(archive.CreateEntry(SupportPackageInfoFileName).Open(), Encoding.UTF8);
                new XmlSerializer(typeof(SupportPackageInfo)).Serialize(writer, supportPackageInfo);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Cannot create archive {targetFileFullPath}.");
            throw new CreateZipException($"Cannot create archive {targetFileFullPath}.", ex);
        }
    }

    /// <summary>
    /// Deflate may grow incompressible data slightly; the entry's headers hold its name twice.
    /// </summary>
    public long GetMaxArchiveSize(IFileInfo sourceFile) =>
        sourceFile.Length + sourceFile.Length / 1000 + 128 + 2 * Encoding.UTF8.GetByteCount(GetEntryName(sourceFile.FullName));

    private static string GetEntryName(string fullName) =>
        fullName.Replace(":", string.Empty).Replace('\\', '/').TrimStart('/');

    private void AddFile(ZipArchive archive, string fullName, string entryName)
    {
        // The source is opened shared, so log files still written by their program are read too.
        using var source = new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        using var entry = archive.CreateEntry(entryName).Open();
        source.CopyTo(entry);
        _logger.LogDebug($"Added {fullName} as {entryName}.");
    }

    private static void AddText(ZipArchive archive, string entryName, string? text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        using var writer = new StreamWriter(archive.CreateEntry(entryName).Open(), Encoding.UTF8);
        writer.Write(text);
    }
}
