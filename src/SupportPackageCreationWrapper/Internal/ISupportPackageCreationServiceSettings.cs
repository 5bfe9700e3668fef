/*
 * Settings shared by the creation and target-path services: tool path, result folder and feedback
 * ids.
 */
namespace SupportPackageCreationWrapper.Internal;
using System.Collections.Generic;

internal interface ISupportPackageCreationServiceSettings
{
    string ResultFolderPath { get; }

    string SupportPackageCreatorToolPath { get; }

    List<string> SupportPackageIdFeedback { get; set; }
}
