/*
 * Holds the raw values bound from the Settings section of the JSON configuration file, before any
 * defaults are applied.
 */
namespace AttachmentZipper.Configuration
{
    internal class ApplicationSettingsDto
    {
        public required string ArchiveName { get; set; }
        public int SpInfoThresholdInBytes { get; set; }
        public int SingleArchiveFileSizeLimitInMB { get; set; }
    }
}
