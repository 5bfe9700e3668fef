/*
 * Builds a SupportPackageInfo by copying each argument into its matching property, with the
 * package id going into SupportPackageType. No value is checked, so a current number above the
 * total passes through unchanged, and so do negative sizes.
 */
using AttachmentZipper.Dto;
namespace AttachmentZipper.Factories;
public class SpInfoFactory : ISpInfoFactory
{
    public SupportPackageInfo CreateSupportPackageZipInfo(
        int totalZipNumber,
        int currentZipNumber,
        string supportPackageId,
        long totalZipSizeInBytes,
        long currentZipSizeInBytes)
    {
        return new SupportPackageInfo()
        {
            CurrentZipNumber = currentZipNumber,
            SupportPackageType = supportPackageId,
            TotalZipNumber = totalZipNumber,
            TotalZipSizeInBytes = totalZipSizeInBytes,
            CurrentZipSizeInBytes = currentZipSizeInBytes,
        };
    }
}
