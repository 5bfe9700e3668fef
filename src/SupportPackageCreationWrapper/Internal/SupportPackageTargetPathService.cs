/*
 * Builds a default archive path in the configured result folder from a prefix, the hardware id and
 * the current time from the date-time wrapper. The prefix shows whether the package id is one of
 * the configured feedback ids.
 */
using SystemInformationProvider;
namespace SupportPackageCreationWrapper.Internal;

using System;
using SupportToolSystemWrapper.Interfaces;

internal class SupportPackageTargetPathService : ISupportPackageTargetPathService
{
    /// <summary>
    /// Used whenever the provider's hardware id is null, empty or whitespace.
    /// </summary>
    private const string BifFallbackHardwareId = "Unknown";

    private const string BifPrefixFeedback = "F";
    private const string BifPrefixTools = "S";
    private readonly IDateTime _dateTimeInstance;
    private readonly ISystemInformationProvider _systemInformationProvider;
    private readonly IPath _pathInstance;
    private readonly ISupportPackageCreationServiceSettings _supportPackageCreationServiceSettings;

    public SupportPackageTargetPathService(
        ISupportPackageCreationServiceSettings supportPackageCreationServiceSettings,
        ISystemInformationProvider systemInformationProvider,
        IDateTime dateTimeInstance,
        IPath pathInstance)
    {
        _dateTimeInstance = dateTimeInstance ?? throw new ArgumentNullException(nameof(dateTimeInstance));
        _pathInstance = pathInstance ?? throw new ArgumentNullException(nameof(pathInstance));
        _supportPackageCreationServiceSettings = supportPackageCreationServiceSettings ?? throw new ArgumentNullException(nameof(supportPackageCreationServiceSettings));
        _systemInformationProvider = systemInformationProvider ?? throw new ArgumentNullException(nameof(systemInformationProvider));
    }

    public string GetArchiveBaseFilePath(string supportPackageId)
    {
        string hardwareId = string.IsNullOrWhiteSpace(_systemInformationProvider.HardwareId)
            ? BifFallbackHardwareId
            : _systemInformationProvider.HardwareId;
        string directory = _supportPackageCreationServiceSettings.ResultFolderPath;
        string prefix = GetPrefix(supportPackageId);
        // Example: a feedback id with a blank hardware id gives F_Unknown_yyyyMMdd_HHmmss.zip with
        // the timestamp filled in. The time has only second precision, so two calls in the same
        // second with the same prefix and hardware id produce the same name.
        string packageArchiveFileName =
            $"{prefix}_{hardwareId}_{_dateTimeInstance.Now.DateTimeInstance.ToString("yyyyMMdd_HHmmss")}.zip";
        string targetFilePath = _pathInstance.Combine(directory, packageArchiveFileName);
        return targetFilePath;
    }

    /// <summary>
    /// Blank ids get the tools prefix. Otherwise the feedback prefix is used if the id matches any
    /// configured feedback id, ignoring case under the invariant culture, and the tools prefix if
    /// not. Entries are compared whole, without trimming.
    /// </summary>
    private string GetPrefix(string supportPackageId)
    {
        if (string.IsNullOrWhiteSpace(supportPackageId))
        {
            return BifPrefixTools;
        }

        foreach (string id in _supportPackageCreationServiceSettings.SupportPackageIdFeedback)
        {
            if (id.Equals(supportPackageId, StringComparison.InvariantCultureIgnoreCase))
            {
                return BifPrefixFeedback;
            }
        }

        return BifPrefixTools;
    }
}
