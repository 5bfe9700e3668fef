/*
 * Creates a support package by running an external creator tool, then returns the resulting zip
 * files. The public constructors build the whole service graph from the JSON settings file. The
 * internal constructor accepts ready-made services instead. In both, failures after the logger
 * exists are rethrown as StartUpException. CreateSupportPackage first settles the target path,
 * then hands everything to the creation service, which waits for the tool to finish. Only after
 * success does it collect the zip files beside that path. The one path wrapper instance is shared
 * with both services built here.
 */
using Microsoft.Extensions.Logging;
using SupportPackageCreationWrapper.Configuration;
using SupportPackageCreationWrapper.Internal;
using SupportPackagesShared.DataTypes;
using SupportPackageCreator.Crosscutting.Settings;
using System.Reflection;
using System.Runtime.Versioning;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;
using SystemInformationProvider;

namespace SupportPackageCreationWrapper;

[SupportedOSPlatform("windows")]
public class CreateSupportPackageEngine : ICreateSupportPackageEngine
{
    /// <summary>
    /// Used only to list the archive files after the creator has succeeded.
    /// </summary>
    private readonly IDirectory _directoryWrapper;
    private readonly ILogger _logger;
    private readonly IPath _pathWrapper;
    private readonly ISupportPackageCreationService _supportPackageCreationService;
    private readonly ISupportPackageTargetPathService _supportPackageTargetPathService;

    public CreateSupportPackageEngine(ILoggerFactory loggerFactory,
        ISystemInformationProvider systemInformationProvider)
    {
        // Created before the try block so the catch can log; an exception from the logger factory
        // itself is not wrapped.
        _logger = loggerFactory.CreateLogger<CreateSupportPackageEngine>();

        try
        {
            // Version can be null, in which case the log line simply shows no number.
            string version = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            _logger.LogInformation($"Initializing CreateSupportPackageEngine Version {version}...");

            _pathWrapper = new PathWrap();
            _directoryWrapper = new DirectoryWrap();

            IFile fileWrapper = new FileWrap();
            IDateTime dateTimeWrapper = new DateTimeWrap();
            IProcess processWrapper = new ProcessWrap();

            // Every value below comes from the "Settings" section of this file. Any exception
            // while reading or mapping it is caught below and rethrown as StartUpException.
            var appSettingsReader = new AppSettingsReader("SupportPackageCreationWrapperSettings.json");
            var applicationSettings = appSettingsReader.GetApplicationSettingsFromConfigFile<AppSettings>("Settings");

            // Feedback ids are configured as one comma-separated string, so "a,b" becomes
            // ["a","b"]. Entries are not trimmed, so "a, b" yields " b". A null setting throws
            // here and ends up inside the StartUpException.
            ISupportPackageCreationServiceSettings settings = new SupportPackageCreationServiceSettings(
                applicationSettings.SupportPackageCreatorToolPath,
                applicationSettings.SupportPackageResultFolderPath,
                applicationSettings.SupportPackageIdFeedback.Split(',').ToList());

            _supportPackageTargetPathService =
                new SupportPackageTargetPathService(settings, systemInformationProvider, dateTimeWrapper, _pathWrapper);

            // The split size and wait time given here become the defaults used whenever a call
            // passes no usable value.
            ICommandLineArgumentsService commandLineArgumentsService = new CommandLineArgumentsService(
                applicationSettings.SupportPackageResultFolderPath,
                applicationSettings.SupportPackageSplitSize,
                applicationSettings.SupportPackageCreationMaxWaitTimeForServiceStartInMinutes);

            IOsHelperService osHelperService = new OsHelperService(processWrapper, loggerFactory);

            _supportPackageCreationService = new SupportPackageCreationService(
                settings,
                commandLineArgumentsService,
                osHelperService,
                fileWrapper,
                _pathWrapper,
                loggerFactory);

            _logger.LogInformation("...done.");
        }
        catch (Exception ex)
        {
            _logger.LogError("...failure.");
            throw new StartUpException("Something went wrong during the initialization of the " +
                                       "'CreateSupportPackageEngine'. Please check inner exception for more details.",
                ex);
        }
    }
    
    /// <summary>
    /// Builds the system information provider from the given base URL and key, then delegates to
    /// the main constructor.
    /// </summary>
    public CreateSupportPackageEngine(ILoggerFactory loggerFactory, string dpApiBaseUrl, string apiKey)
        : this(loggerFactory, new SystemInformationProviderService(dpApiBaseUrl, loggerFactory, apiKey)) { }
    
    /// <summary>
    /// Takes prebuilt services instead of building them. Any null argument is rethrown as
    /// StartUpException with the ArgumentNullException inside.
    /// </summary>
    internal CreateSupportPackageEngine(
        ISupportPackageCreationService creationService,
        ISupportPackageTargetPathService targetPathService,
        IPath pathService,
        IDirectory directoryService,
        ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<CreateSupportPackageEngine>();
        try
        {
            _pathWrapper = pathService ?? throw new ArgumentNullException(nameof(pathService));
            _directoryWrapper = directoryService ?? throw new ArgumentNullException(nameof(directoryService));
            _supportPackageCreationService = creationService ?? throw new ArgumentNullException(nameof(creationService));
            _supportPackageTargetPathService = targetPathService ?? throw new ArgumentNullException(nameof(targetPathService));
        }
        catch (Exception exc)
        {
            throw new StartUpException("Something went wrong during the initialization of the " +
                                    "'CreateSupportPackageEngine'. Please check inner exception for more details.", exc);
        }
    }
    
    /// <inheritdoc />
    public async Task<List<SupportPackageFile>> CreateSupportPackage(string supportPackageId, string vehicleFilter,
        IReadOnlyCollection<IFileInfo> additionalFiles, int? splitSize, int? timeout, string targetFileName)
    {
        // Only null triggers a generated path, for example
        // <ResultFolder>\S_Unknown_yyyyMMdd_HHmmss.zip. An empty string is passed on unchanged.
        targetFileName ??= _supportPackageTargetPathService.GetArchiveBaseFilePath(supportPackageId);

        // The creation service runs the tool on a thread-pool thread, so this await does not block
        // the caller while the process runs.
        bool isSupportPackageCreationSuccessful =
            await _supportPackageCreationService.CallPackageCreator(supportPackageId,
                vehicleFilter,
                targetFileName,
                timeout,
                additionalFiles,
                splitSize);

        // A missing tool, a non-success exit code or an exception during the process run all
        // arrive here as false. The specific cause is only in the log.
        if (!isSupportPackageCreationSuccessful)
        {
            throw new SupportPackageWasNotBuiltException();
        }

        var supportPackageFiles = new List<SupportPackageFile>();
        // Picks up the base archive together with any further zip files sharing its name prefix.
        IEnumerable<string> supportPackageList = GetAllZipFilesFromSupportPackageBaseName(targetFileName);
        supportPackageFiles.AddRange(supportPackageList.Select(fileName => new SupportPackageFile(fileName)));
        return supportPackageFiles;
    }

    /// <summary>
    /// Lists files in the target's directory whose names start with the target name without
    /// extension and end in .zip. Example: D:\out\F_X.zip gives directory D:\out and pattern
    /// F_X*.zip, which matches F_X.zip and also F_X_part2.zip.
    /// </summary>
    private IEnumerable<string> GetAllZipFilesFromSupportPackageBaseName(string archiveBaseFilePath)
    {
        var supportPackageList = new List<string>();
        try
        {
            string directoryName = _pathWrapper.GetDirectoryName(archiveBaseFilePath);
            string searchPattern = _pathWrapper.GetFileNameWithoutExtension(archiveBaseFilePath) + "*.zip";

            _logger.LogDebug("directoryName: " + directoryName);
            _logger.LogDebug("searchPattern: " + searchPattern);

            // A bare file name has an empty directory part, so no search runs and the result is an
            // empty list.
            if (!string.IsNullOrEmpty(directoryName) && !string.IsNullOrEmpty(searchPattern))
            {
                supportPackageList.AddRange(_directoryWrapper.EnumerateFiles(directoryName, searchPattern));
            }
        }
        catch (Exception)
        {
            // If the lookup throws, the base path alone is returned, so the caller still receives
            // one entry.
            supportPackageList.Add(archiveBaseFilePath);
        }

        _logger.LogDebug($"supportPackageList contains {supportPackageList.Count} files.");
        return supportPackageList;
    }
}
