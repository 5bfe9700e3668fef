/*
 * Contract for building the SupportPackageInfo that describes one archive of a package. Note the
 * argument order: the total number comes before the current one.
 */
using AttachmentZipper.Dto;
namespace AttachmentZipper.Factories
{
    public interface ISpInfoFactory
    {
        SupportPackageInfo CreateSupportPackageZipInfo(
                    int totalZipNumber,
                    int currentZipNumber,
                    string supportPackageId,
                    long totalZipSizeInBytes,
                    long currentZipSizeInBytes);
    }
}
