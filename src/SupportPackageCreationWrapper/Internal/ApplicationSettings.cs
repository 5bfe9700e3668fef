/*
 * Holds the tool path, result folder, split size, service-start wait time and feedback ids. The
 * two numeric settings are converted from strings once, at construction.
 */
namespace SupportPackageCreationWrapper.Internal;
using System.Collections.Generic;

internal class ApplicationSettings
{
    public ApplicationSettings(string supportPackageCreatorToolPath, string supportPackageResultFolderPath,
        string supportPackageSplitSize, string supportPackageCreationMaxWaitTimeForServiceStartInMinutes, List<string> supportPackageIdFeedback)
    {
        this.SupportPackageCreatorToolPath = supportPackageCreatorToolPath;
        this.SupportPackageResultFolderPath = supportPackageResultFolderPath;
        this.SupportPackageIdFeedback = supportPackageIdFeedback;
        // int.Parse uses the current culture and throws on null, non-numeric or out-of-range text,
        // so a bad value fails construction.
        this.SupportPackageSplitSize = int.Parse(supportPackageSplitSize);
        this.SupportPackageCreationMaxWaitTimeForServiceStartInMinutes = int.Parse(supportPackageCreationMaxWaitTimeForServiceStartInMinutes);
    }

    public string SupportPackageCreatorToolPath { get; }

    public string SupportPackageResultFolderPath { get; }

    public int SupportPackageSplitSize { get; }

    public int SupportPackageCreationMaxWaitTimeForServiceStartInMinutes { get; }

    public List<string> SupportPackageIdFeedback { get; }
}
