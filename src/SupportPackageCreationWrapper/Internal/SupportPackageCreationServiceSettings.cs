/*
 * Holds the tool path, result folder and feedback ids, rejecting null for each one at
 * construction.
 */
namespace SupportPackageCreationWrapper.Internal;
using System;
using System.Collections.Generic;

internal class SupportPackageCreationServiceSettings : ISupportPackageCreationServiceSettings
{
    public SupportPackageCreationServiceSettings(
        string supportPackageCreatorToolPath,
        string resultFolderPath,
        List<string> supportPackageIdFeedback)
    {
        ResultFolderPath = resultFolderPath ?? throw new ArgumentNullException(nameof(resultFolderPath));
        SupportPackageCreatorToolPath = supportPackageCreatorToolPath ?? throw new ArgumentNullException(nameof(supportPackageCreatorToolPath));
        SupportPackageIdFeedback = supportPackageIdFeedback ?? throw new ArgumentNullException(nameof(supportPackageIdFeedback));
    }

    public string ResultFolderPath { get; }

    public string SupportPackageCreatorToolPath { get; }

    /// <summary>
    /// The list is kept by reference, so changes to it, or a new list set here, are seen by
    /// GetPrefix on its next call.
    /// </summary>
    public List<string> SupportPackageIdFeedback { get; set; }
}
