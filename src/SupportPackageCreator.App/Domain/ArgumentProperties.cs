/*
 * Immutable holder for the values of one run's arguments. SupportPackageCreationRunner reads
 * PackageId for the system executors and its final log, and reads Timeout, where null means a
 * one-day limit on the system preconditions.
 */
namespace SupportPackageCreator.App.Domain;

public class ArgumentProperties
{
    public ArgumentProperties(PackageId packageId, int? splitSize, string targetFilePath, string fin, TimeSpan? timeout,
        string memoryMappedFileName)
    {
        PackageId = packageId;
        SplitSize = splitSize;
        TargetFilePath = targetFilePath;
        Fin = fin;
        Timeout = timeout;
        MemoryMappedFileName = memoryMappedFileName;
    }

    public string Fin { get; }

    public string MemoryMappedFileName { get; }

    public PackageId PackageId { get; }

    public int? SplitSize { get; }

    public string TargetFilePath { get; }

    public TimeSpan? Timeout { get; }
}
