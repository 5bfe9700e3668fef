/*
 * Starts a process described by a start-info wrapper without waiting for it to finish, after
 * checking that the executable file exists. The start info is stored on the injected process
 * wrapper, which is then started. The outcome is returned as a bool, and start failures are
 * logged.
 */
using System;

using Microsoft.Extensions.Logging;

using SupportToolSystemWrapper.Interfaces;

namespace UploadJobEngineWrapper.Internal
{
   internal class OsHelperService : IOsHelperService
   {
      private readonly IFile _fileInstance;
      private readonly ILogger _logger;
      private readonly IProcess _processInstance;

      public OsHelperService(IFile fileInstance, IProcess processInstance, ILoggerFactory loggerFactory)
      {
         _fileInstance = fileInstance ?? throw new ArgumentNullException(nameof(fileInstance));
         _processInstance = processInstance ?? throw new ArgumentNullException(nameof(processInstance));
         _logger = loggerFactory.CreateLogger<OsHelperService>();
      }

      public bool FireAndForget(IProcessStartInfo startInfo)
      {
         // This must be assigned before the log line and the checks below, because they read the
         // file name back through the process wrapper.
         _processInstance.StartInfo = startInfo;
         _logger.LogInformation($"Process starts '{_processInstance.StartInfo.FileName}' in working directory '{_processInstance.StartInfo.WorkingDirectory}' with arguments '{_processInstance.StartInfo.Arguments}'");

         bool result;
         // A null or empty name, or a path that does not exist, fails without attempting a start
         // and logs a configuration hint.
         if (!string.IsNullOrEmpty(_processInstance.StartInfo.FileName) && _fileInstance.Exists(_processInstance.StartInfo.FileName))
         {
            try
            {
               _processInstance.Start();

               result = true;
            }
            catch (Exception fireAndForgetException)
            {
               // Only the exception message is logged, not the stack trace.
               _logger.LogError(fireAndForgetException.Message);

               result = false;
            }
         }
         else
         {
            _logger.LogError("Configuration for SupportPackageDistributor.exe is invalid! Please check .exe.config setting for SupportPackageDistributorToolPath.");
            return false;
         }

         return result;
      }
   }
}
