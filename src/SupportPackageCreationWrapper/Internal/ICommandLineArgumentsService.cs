/*
 * Contract for turning one creation request into the creator tool's argument string.
 */
namespace SupportPackageCreationWrapper.Internal;

internal interface ICommandLineArgumentsService
{
    string AssembleArgumentString(string supportPackageId, string archiveBaseFilePath,
        int? splitFileSize, string vehicleFilter, int? timeout);
}
