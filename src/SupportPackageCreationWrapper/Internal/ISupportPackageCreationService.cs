/*
 * Contract for running the package creator for one request, reporting success or failure as a
 * boolean.
 */
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreationWrapper.Internal;

internal interface ISupportPackageCreationService
{
    Task<bool> CallPackageCreator(string supportPackageId, string vehicleFilter,
        string archiveBaseFilePath, int? timeout, IReadOnlyCollection<IFileInfo> additionalFiles, int? splitSize);
}
