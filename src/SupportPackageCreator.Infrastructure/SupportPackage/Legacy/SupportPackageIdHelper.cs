/*
 * Finds a package in the parsed root by id, comparing both sides lowercased with the invariant
 * culture, and returns the first match. An empty list, or a list with no match, throws
 * PackageNotFoundException.
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.Crosscutting.Exceptions;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

public class SupportPackageIdHelper
{
    public SupportPackage GetSupportPackageById(SupportPackages dto, PackageId supportPackageId)
    {
        if (dto.SupportPackageList.Count == 0)
        {
            throw new PackageNotFoundException($"Package {supportPackageId.Id} not found");
        }

        foreach (SupportPackage? supportPackage in dto.SupportPackageList)
        {
            // For example, a requested "ABC" matches a stored "abc".
            if (supportPackage.Id.ToLowerInvariant().Equals(supportPackageId.Id.ToLowerInvariant()))
            {
                return supportPackage;
            }
        }

        throw new PackageNotFoundException($"Package {supportPackageId} not found");
    }
}
