/*
 * Produces the job file path by formatting the current time into a configured template inside the
 * target folder. It derives the metadata file path by replacing the job file's extension with the
 * configured metadata extension. JobFileGenerator calls the first method and passes its result to
 * the second.
 */
using System;
using System.IO;
using System.Text;

using Microsoft.Extensions.Logging;

using SupportToolSystemWrapper.Interfaces;

namespace UploadJobEngineWrapper.Internal
{
   internal class UploadJobFileNameGenerator : IUploadJobFileNameGenerator
   {
      private readonly IDateTime _dateTimeInstance;
      private readonly ILogger _logger;
      private readonly IPath _pathInstance;
      private readonly IUploadJobFileNameGeneratorSettings _settings;

      public UploadJobFileNameGenerator(IUploadJobFileNameGeneratorSettings settings, IPath pathInstance, IDateTime dateTimeInstance, ILoggerFactory loggerFactory)
      {
         _settings = settings ?? throw new ArgumentNullException(nameof(settings));
         _pathInstance = pathInstance ?? throw new ArgumentNullException(nameof(pathInstance));
         _dateTimeInstance = dateTimeInstance ?? throw new ArgumentNullException(nameof(dateTimeInstance));
         _logger = loggerFactory.CreateLogger<UploadJobFileNameGenerator>();
      }

      public string CreateUploadJobFileName()
      {
         // The template is formatted with the current time as argument {0}. For example,
         // "{0:HHmmss}.job" at 14:05:09 gives "140509.job". With such a template, two calls in the
         // same second produce the same name.
         var currentFileName = string.Format(_settings.UploadJobFileNameTemplate, _dateTimeInstance.Now.DateTimeInstance);

         var jobFileName = _pathInstance.Combine(_settings.UploadJobTargetFolder, currentFileName);

         _logger.LogInformation("Generated job file name: " + jobFileName);
         return jobFileName;
      }

      public string CreateMetaFileNameFromJobFileName(string jobFileName)
      {
         var stringBuilder = new StringBuilder();
         // Uses System.IO.Path directly, not the injected path wrapper. For example,
         // C:\jobs\140509.job with extension .meta gives C:\jobs\140509.meta. A null extension
         // appends nothing.
         stringBuilder.Append(Path.GetDirectoryName(jobFileName));
         stringBuilder.Append(Path.DirectorySeparatorChar);
         stringBuilder.Append(Path.GetFileNameWithoutExtension(jobFileName));
         stringBuilder.Append(_settings.MetaDataFileExtension);

         var metaFileName = stringBuilder.ToString();

         _logger.LogInformation("Generated job file name: " + metaFileName);
         return metaFileName;

      }
   }
}
