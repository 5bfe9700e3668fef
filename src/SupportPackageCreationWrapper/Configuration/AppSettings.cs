namespace SupportPackageCreationWrapper.Configuration;

/// <summary>
/// Section "Settings" of SupportPackageCreationWrapperSettings.json.
/// </summary>
public class AppSettings
{
    public string SupportPackageCreatorToolPath { get; set; } = string.Empty;

    public string SupportPackageResultFolderPath { get; set; } = string.Empty;

    /// <summary>
    /// Package ids whose archives get the feedback prefix, separated by commas.
    /// </summary>
    public string SupportPackageIdFeedback { get; set; } = string.Empty;

    public int SupportPackageSplitSize { get; set; }

    public int SupportPackageCreationMaxWaitTimeForServiceStartInMinutes { get; set; }
}
