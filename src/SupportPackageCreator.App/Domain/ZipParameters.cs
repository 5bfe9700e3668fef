/*
 * Carries what the zipper needs to write the package: target path, optional segment size, package
 * id, argument text, Fin, readme and device info path. A MaxSegmentSize of null or 0 makes the
 * runner ask for one zip instead of segments.
 */
namespace SupportPackageCreator.App.Domain;

public class ZipParameters
{
    public ZipParameters(string targetFilePath, int? maxSegmentSize, PackageId supportPackageId, string args, string fin, string readme, string deviceInfoFilePath)
    {
        TargetFilePath = targetFilePath;
        MaxSegmentSize = maxSegmentSize;
        SupportPackageId = supportPackageId;
        Args = args;
        Readme = readme;
        Fin = fin;
        DeviceInfoFilePath = deviceInfoFilePath;
    }

    public string Args { get; }

    public string DeviceInfoFilePath { get; }

    public string Fin { get; }

    public int? MaxSegmentSize { get; }

    public string Readme { get; }

    public PackageId SupportPackageId { get; }

    public string TargetFilePath { get; }
}
