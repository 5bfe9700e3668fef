using SupportPackageCreator.App.Interfaces;

namespace SupportPackageCreator.App.Domain;

public partial class CliSessionFactory
{
    /// <summary>
    /// A new session id for every call; the package is read for it, so its preconditions carry it.
    /// The call's own command line goes into the archive as its args.
    /// </summary>
    public CliSession Create(ArgumentProperties argumentProperties, IGeneralSettings applicationProperties)
    {
        var sessionId = new SessionId();
        var supportPackage = _supportPackageReader.Read(argumentProperties.PackageId, sessionId);
        var additionalFiles = _memoryMappedFileReader
            .GetAdditionalFiles(argumentProperties.MemoryMappedFileName)
            .Select(_fileInfoFactory.Create)
            .ToList();
        var zipParameters = new ZipParameters(
            argumentProperties.TargetFilePath,
            argumentProperties.SplitSize,
            argumentProperties.PackageId,
            string.Join(" ", _environmentInstance.GetCommandLineArgs()),
            argumentProperties.Fin,
            null!,
            applicationProperties.DeviceInfoFilePath);

        return new CliSession(supportPackage, CalculateEndTime(argumentProperties.Timeout), additionalFiles, zipParameters, sessionId);
    }
}
