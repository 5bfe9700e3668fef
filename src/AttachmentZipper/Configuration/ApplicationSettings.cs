/*
 * Holds the zipper's settings as read-only values: the archive name, a threshold in bytes and a
 * per-archive limit in megabytes.
 */
namespace AttachmentZipper.Configuration;

/// <summary>
/// The values read from AttachmentZipperSettings.json, defaults filled in.
/// </summary>
internal class ApplicationSettings
{
    /// <summary>
    /// Values are stored as given, unchecked.
    /// </summary>
    public ApplicationSettings(string archiveName, int spInfoThresholdInBytes, int singleArchiveFileSizeLimitInMB)
    {
        ArchiveName = archiveName;
        SpInfoThresholdInBytes = spInfoThresholdInBytes;
        SingleArchiveFileSizeLimitInMB = singleArchiveFileSizeLimitInMB;
    }

    public string ArchiveName { get; }
    public int SpInfoThresholdInBytes { get; }
    public int SingleArchiveFileSizeLimitInMB { get; }
}
