/*
 * Reads the Settings section of a JSON file into an ApplicationSettingsDto and turns it into an
 * ApplicationSettings, falling back to built-in defaults. The file must exist and contain a
 * Settings section. AddJsonFile is not marked optional, so Build throws when the file is missing.
 * GetRequiredSection throws when the section is absent.
 */
using Microsoft.Extensions.Configuration;
namespace AttachmentZipper.Configuration
{
    internal class ApplicationSettingsReader
    {
        private const string DEFAULT_ARCHIVE_NAME = "SupportPackage.zip";
        private const int DEFAULT_SpInfoThresholdInBytes = 10000;
        private const int DEFAULT_SingleArchiveFileSizeLimitInMB = 1000;
        internal static ApplicationSettings GetAllApplicationSettingsFromConfigFile(string configFilePath = "AttachmentZipperSettings.json")
        {
            var configuration = new ConfigurationBuilder()
                .AddJsonFile(configFilePath)
                .Build()
                .GetRequiredSection("Settings")
                .Get<ApplicationSettingsDto>();
            // For the two int values, the fallback applies only when the whole DTO is null. If the
            // section exists but lacks one of those keys, that value stays at 0 rather than taking
            // its default.
            return new ApplicationSettings(
                    configuration?.ArchiveName ?? DEFAULT_ARCHIVE_NAME,
                    configuration?.SpInfoThresholdInBytes ?? DEFAULT_SpInfoThresholdInBytes,
                    configuration?.SingleArchiveFileSizeLimitInMB ?? DEFAULT_SingleArchiveFileSizeLimitInMB);
        }
    }
}
