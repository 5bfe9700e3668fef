/*
 * Public facade that wires up the upload pipeline and runs it. The logger-factory constructor
 * reads settings from a JSON file, builds concrete system wrappers, and creates the internal
 * settings, name generator, OS helper, executor and job file generator. Any failure during that
 * setup is wrapped in a StartUpException. A second, internal constructor takes the two
 * collaborators directly. Each upload first asks the executor to start the distributor process,
 * then writes the job and metadata files.
 */
using System;
using System.Reflection;
using System.Text.Json;

using Microsoft.Extensions.Logging;

using SupportPackagesShared.DataTypes;
using SupportPackageCreator.Crosscutting.Settings;

using SupportToolSystemWrapper;

using UploadJobEngineWrapper.Internal;

namespace UploadJobEngineWrapper
{
   public class UploadJobEngine : IUploadJobEngine
   {
      private readonly IJobFileGenerator _jobFileGenerator;
      private readonly IExecutor _processStarter;
      private ILogger _logger;
      private const string BifSettingsFileName = "UploadJobEngineWrapperSettings.json";

      public UploadJobEngine(ILoggerFactory loggerFactory)
      {
         _logger = loggerFactory.CreateLogger<UploadJobEngine>();
         try
         {
            var version = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            _logger.LogInformation("Initializing UploadJobEngine Version " + version + "...");

            var pathWrapper = new PathWrap();
            var dateTimeWrapper = new DateTimeWrap();
            var fileWrapper = new FileWrap();
            var processWrapper = new ProcessWrap();

            // Settings are read before any service is built. A failing settings read, or a null
            // tool path, template or folder, therefore surfaces as a StartUpException.
            var settings = GetApplicationSettings();
            var executorSettings = new ExecutorSettings(settings.SupportPackageDistributorToolPath);
            var uploadJobFileNameGeneratorSettings = new UploadJobFileNameGeneratorSettings(settings.UploadJobFileNameTemplate, settings.UploadJobTargetFolder, settings.MetaDataFileExtension);
            // The same file and path wrapper instances are shared by several services.
            var operatingSystemHelperService = new OsHelperService(fileWrapper, processWrapper, loggerFactory);
            var uploadJobFileNameGenerator = new UploadJobFileNameGenerator(uploadJobFileNameGeneratorSettings, pathWrapper, dateTimeWrapper,loggerFactory);
            _processStarter = new Executor(executorSettings, operatingSystemHelperService,pathWrapper, loggerFactory);
            _jobFileGenerator = new JobFileGenerator(uploadJobFileNameGenerator, fileWrapper, loggerFactory);

            _logger.LogInformation("...done.");
         }
         catch (Exception e)
         {
            _logger.LogError("...failure.");
            throw new StartUpException("Something went wrong during the initialization of the 'UploadJobEngine'. Please check inner exception for more details.", e);
         }
      }

      /// <summary>
      /// Takes ready-made collaborators, and _logger stays unset on this path. A null argument
      /// raises an ArgumentNullException, which is rethrown wrapped in a StartUpException.
      /// </summary>
      internal UploadJobEngine(IJobFileGenerator jobFileGenerator, IExecutor processStarter)
      {
         try
         {
            _processStarter = processStarter ?? throw new ArgumentNullException(nameof(processStarter));
            _jobFileGenerator = jobFileGenerator ?? throw new ArgumentNullException(nameof(jobFileGenerator));
         }
         catch (Exception e)
         {
            throw new StartUpException("Something went wrong during the initialization of the 'UploadJobEngine'. Please check inner exception for more details.", e);
         }
      }

      public bool UploadInBackground(SupportPackageFile supportPackage, Meta metaInformation)
      {
         // The result of starting the distributor is discarded; only the file creation result is
         // returned. The distributor is started before the job files are written.
         _processStarter.StartupSupportPackageDistributor();

         return _jobFileGenerator.CreateFiles(supportPackage, metaInformation);
      }

      private ApplicationSettings GetApplicationSettings()
      {
         _logger?.LogTrace($"UploadJobEngine -> GetApplicationSettings: Reading settings file from {BifSettingsFileName}.");
         // Reads the "Settings" section of the file and binds it to ApplicationSettings. The whole
         // object is then serialized into a trace log entry.
         var applicationSettings = new AppSettingsReader(BifSettingsFileName).GetApplicationSettingsFromConfigFile<ApplicationSettings>("Settings");
         _logger?.LogTrace($"UploadJobEngine -> GetApplicationSettings: Using settings: {JsonSerializer.Serialize(applicationSettings)}.");
         return applicationSettings;
      }
   }
}
