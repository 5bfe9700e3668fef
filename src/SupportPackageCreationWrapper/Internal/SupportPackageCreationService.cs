/*
 * Runs the external package creator for one request and turns its exit code into success or
 * failure. CallPackageCreator checks that the tool exists, builds the argument string, then moves
 * the blocking process run onto the thread pool. When extra files are given, their full paths are
 * published as JSON in a named memory-mapped file, and its name is appended as --mmfId. That file
 * stays open until the process has exited. A missing tool, any non-success exit code and any
 * exception while starting or waiting for the process are logged and returned as false.
 */
using System.IO.MemoryMappedFiles;
using System.Runtime.Versioning;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreationWrapper.Internal;

[SupportedOSPlatform("windows")]
internal class SupportPackageCreationService : ISupportPackageCreationService
{
    private readonly ICommandLineArgumentsService _commandLineArgumentsService;
    private readonly IFile _fileWrapper;
    private readonly ILogger _logger;
    private readonly IOsHelperService _operatingSystemHelperService;
    private readonly IPath _pathWrapper;
    private readonly ISupportPackageCreationServiceSettings _settings;

    public SupportPackageCreationService(
        ISupportPackageCreationServiceSettings settings,
        ICommandLineArgumentsService commandLineArgumentsService,
        IOsHelperService operatingSystemHelperService,
        IFile fileWrapper,
        IPath pathWrapper,
        ILoggerFactory loggerFactory)
    {
        _fileWrapper = fileWrapper ?? throw new ArgumentNullException(nameof(fileWrapper));
        _pathWrapper = pathWrapper ?? throw new ArgumentNullException(nameof(pathWrapper));
        _operatingSystemHelperService = operatingSystemHelperService ?? throw new ArgumentNullException(nameof(operatingSystemHelperService));
        _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        _commandLineArgumentsService = commandLineArgumentsService;
        _logger = loggerFactory.CreateLogger<SupportPackageCreationService>();

    }

    public async Task<bool> CallPackageCreator(string supportPackageId, string vehicleFilter,
        string archiveBaseFilePath, int? timeout, IReadOnlyCollection<IFileInfo> additionalFiles, int? splitSize)
    {
        // Checked on every call, so a wrong tool path in the settings fails here before anything
        // is started.
        if (!_fileWrapper.Exists(_settings.SupportPackageCreatorToolPath))
        {
            _logger.LogError("Setting for PackageCreator not valid. Could not find executable at given path.");
            return false;
        }

        string arguments = _commandLineArgumentsService.AssembleArgumentString(
            supportPackageId, archiveBaseFilePath, splitSize, vehicleFilter, timeout);

        // Task.Run keeps the caller's thread free, because Execute waits synchronously for the
        // tool to exit.
        return await Task.Run(() => RunWithOrWithoutAdditionalFiles(additionalFiles, archiveBaseFilePath,
            (targetFileName, mmfId) =>
        {
            if (!string.IsNullOrEmpty(mmfId))
            {
                // The map name is a GUID string of hex digits and hyphens, so it needs no quoting.
                arguments = $"{arguments} --mmfId={mmfId}";
            }

            // With UseShellExecute off and CreateNoWindow on, the tool starts directly without a
            // console window. The working directory is the tool's own folder, so relative paths
            // the tool opens resolve there.
            var startInfo = new System.Diagnostics.ProcessStartInfo
            {
                CreateNoWindow = true,
                FileName = _settings.SupportPackageCreatorToolPath,
                UseShellExecute = false,
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                WorkingDirectory = _pathWrapper.GetDirectoryName(_settings.SupportPackageCreatorToolPath),
                Arguments = arguments
            };

            try
            {
                int exitCode = _operatingSystemHelperService.Execute(new SupportToolSystemWrapper.ProcessStartInfoWrap(startInfo));
                // Exit codes are matched against ResultOfSupportPackageGeneration values. Only
                // Success yields true, and each known error gets its own log text.
                switch (exitCode)
                {
                    case (int)ResultOfSupportPackageGeneration.Success:
                        _logger.LogInformation($"Support Package '{supportPackageId}' created and saved as {targetFileName}");
                        return true;
                    case (int)ResultOfSupportPackageGeneration.ErrorPackageIdUnknown:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: CliError_PackageIdUnknown");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorParamListInvalid:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: CliError_ParamListInvalid");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorTargetFileInvalid:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: CliError_TargetFileInvalid");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorPlatformUnsupported:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: CliError_PlatformUnsupported");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorSplitFileSizeInvalid:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: CliError_SplitFileSizeInvalid");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorTransferFolderNotFound:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: TransferFolderNotFound");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorCreateSupportPackage:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: SupportPackageCreationFailed");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorPackageIdUnsupported:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: PackageIdUnsupported");
                        return false;
                    case (int)ResultOfSupportPackageGeneration.ErrorTimeoutInvalid:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: TimeoutInvalid ");
                        return false;
                    // Any exit code not listed above is treated as a failure.
                    default:
                        _logger.LogError($"Support Package '{supportPackageId}' could not be created. Error: unknown");
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Covers failures while starting or waiting for the process, such as an executable
                // that exists but cannot be launched.
                _logger.LogError(ex, "Could not call package creator. An exception occurred.");
                return false;
            }
        }));
    }

    /// <summary>
    /// Publishes the extra file list, if there is one, then calls runCall while the shared memory
    /// still exists. runCall's result is returned unchanged.
    /// </summary>
    private bool RunWithOrWithoutAdditionalFiles(
        IReadOnlyCollection<IFileInfo> additionalFiles,
        string targetFileName,
        Func<string, string, bool> runCall)
    {
        // Null and empty collections both take the plain path below with a null map name.
        if (additionalFiles is { Count: > 0 })
        {
            _logger.LogInformation($"Count of additional files: {additionalFiles.Count}");

            // A fresh GUID names the map, so each call creates its own map rather than opening one
            // left by another call.
            string guid = Guid.NewGuid().ToString();
            // Produces a JSON array of full paths, for example ["C:\\a.txt","C:\\b.log"], with
            // backslashes escaped by the serializer.
            string json = JsonSerializer.Serialize(additionalFiles.Select(af => af.FullName));

            // The writer puts the string's UTF-8 bytes behind a length prefix of up to five bytes.
            using MemoryMappedFile mmf = MemoryMappedFile.CreateOrOpen(guid, System.Text.Encoding.UTF8.GetByteCount(json) + 5);
            // The view stream is closed before the process starts, so the written bytes are in
            // place. The map itself lives on until this method returns.
            using (MemoryMappedViewStream viewStream = mmf.CreateViewStream())
            {
                new BinaryWriter(viewStream).Write(json);
            }

            // runCall blocks until the tool exits, so the map stays open for the tool's whole run
            // and is disposed right afterwards.
            return runCall(targetFileName, guid);
        }

        return runCall(targetFileName, null);
    }
}
