/*
 * Launches the configured support package distributor tool as a hidden, windowless process and
 * reports whether the launch succeeded. The tool path comes from the settings, and its directory
 * becomes the working directory. The actual start is delegated to the OS helper service, which
 * also checks that the executable exists.
 */
using System;
using System.Diagnostics;

using Microsoft.Extensions.Logging;

using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;

namespace UploadJobEngineWrapper.Internal
{
   internal class Executor : IExecutor
   {
      private readonly ILogger _logger;
      private readonly IOsHelperService _operatingSystemHelperService;
      private readonly IPath _pathWrapper;
      private readonly IExecutorSettings _settings;

      public Executor(IExecutorSettings settings, IOsHelperService operatingSystemHelperService, IPath pathWrapper, ILoggerFactory loggerFactory)
      {
         _settings = settings ?? throw new ArgumentNullException(nameof(settings));
         _operatingSystemHelperService = operatingSystemHelperService ?? throw new ArgumentNullException(nameof(operatingSystemHelperService));
         _pathWrapper = pathWrapper ?? throw new ArgumentNullException(nameof(pathWrapper));
         _logger = loggerFactory.CreateLogger<Executor>();
      }

      public bool StartupSupportPackageDistributor()
      {

         // UseShellExecute must be false for CreateNoWindow to take effect. The working directory
         // is the tool's own folder, so relative paths the tool uses resolve next to it.
         var processStartInfo = new ProcessStartInfo
         { CreateNoWindow = true, FileName = _settings.SupportPackageDistributorToolPath, UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden, WorkingDirectory = _pathWrapper.GetDirectoryName(_settings.SupportPackageDistributorToolPath) };

         try
         {
            // Only this call is guarded. An exception from GetDirectoryName while building the
            // start info above is not caught here.
            return _operatingSystemHelperService.FireAndForget(new ProcessStartInfoWrap(processStartInfo));
         }
         catch (Exception exception)
         {
            // Exceptions from the helper are logged and turned into false instead of being
            // rethrown to the caller.
            _logger.LogError(exception, "Unknown error on support package distributor startup.");
            return false;
         }
      }
   }
}
