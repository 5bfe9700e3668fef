/*
 * Produces the full archive path used when a caller gives none.
 */
namespace SupportPackageCreationWrapper.Internal;

internal interface ISupportPackageTargetPathService
{
    string GetArchiveBaseFilePath(string supportPackageId);
}
