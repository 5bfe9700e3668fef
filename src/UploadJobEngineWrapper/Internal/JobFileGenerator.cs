/*
 * Writes the two files that describe one upload job. The first is a job file holding the package's
 * path as ASCII text. The second is a sibling metadata file holding the Meta object as
 * Base64-encoded UTF-8 JSON. The job file name is generated first and the metadata name is derived
 * from it, so both files share a folder and base name. Each write catches its own errors and
 * returns false, and CreateFiles catches anything else, so callers only ever receive a bool.
 */
using System;
using System.Text;
using System.Text.Json;

using Microsoft.Extensions.Logging;

using SupportPackagesShared.DataTypes;

using SupportToolSystemWrapper.Interfaces;

namespace UploadJobEngineWrapper.Internal
{
   internal class JobFileGenerator : IJobFileGenerator
   {
      private readonly IFile _fileInstance;
      private readonly ILogger _logger;
      private readonly IUploadJobFileNameGenerator _uploadJobFileNameGenerator;

      public JobFileGenerator(IUploadJobFileNameGenerator uploadJobFileNameGenerator, IFile fileInstance, ILoggerFactory loggerFactory)
      {
         _uploadJobFileNameGenerator = uploadJobFileNameGenerator ?? throw new ArgumentNullException(nameof(uploadJobFileNameGenerator));
         _fileInstance = fileInstance ?? throw new ArgumentNullException(nameof(fileInstance));
         _logger = loggerFactory.CreateLogger<JobFileGenerator>();
      }

      public bool CreateFiles(SupportPackageFile supportPackage, Meta metaInformation)
      {
         try
         {
            var jobFileName = _uploadJobFileNameGenerator.CreateUploadJobFileName();

            // The metadata file is written only if the job file succeeded. If the metadata write
            // then fails, the job file is left on disk and false is returned.
            if (CreateFileWithContent(jobFileName, supportPackage.Path))
            {
               var metaFileName = _uploadJobFileNameGenerator.CreateMetaFileNameFromJobFileName(jobFileName);

               return CreateFileWithBase64Content(metaFileName, metaInformation);
            }

            return false;
         }
         catch (Exception e)
         {
            _logger.LogError(e, "An unexpected error occurred while creating an upload job file. Will return false.");
            return false;
         }
      }

      private bool CreateFileWithBase64Content(string metaFileName, Meta metaInformation)
      {
         try
         {
            // Serialized with default options, and the UTF-8 bytes are then Base64-encoded. For
            // example, the JSON text {} is bytes 7B 7D, which encode to e30=.
            var metaContentText = JsonSerializer.Serialize(metaInformation);

            var metaContentBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(metaContentText));

            _fileInstance.WriteAllText(metaFileName, metaContentBase64);

            _logger.LogInformation("meta file for support package created.");

            return true;
         }
         catch (Exception e)
         {
            _logger.LogError(e, "Could not create meta file.");

            return false;
         }
      }

      private bool CreateFileWithContent(string fileName, string supportPackagePath)
      {
         try
         {
            // Because the encoding is ASCII, any character in the path outside the ASCII range is
            // written as '?'.
            _fileInstance.WriteAllText(fileName, supportPackagePath, Encoding.ASCII);

            _logger.LogInformation("job file for support package created.");

            return true;
         }
         catch (Exception exception)
         {
            _logger.LogError(exception, "Could not create job file.");

            return false;
         }
      }
   }
}
