/*
 * Immutable holder for the job file template, target folder and metadata extension. A null
 * template or folder is rejected at construction.
 */
using System;

namespace UploadJobEngineWrapper.Internal
{
   internal class UploadJobFileNameGeneratorSettings : IUploadJobFileNameGeneratorSettings
   {
      public UploadJobFileNameGeneratorSettings(string uploadJobFileNameTemplate, string uploadJobTargetFolder, string metaDataFileExtension)
      {
         UploadJobFileNameTemplate = uploadJobFileNameTemplate ?? throw new ArgumentNullException(nameof(uploadJobFileNameTemplate));
         UploadJobTargetFolder = uploadJobTargetFolder ?? throw new ArgumentNullException(nameof(uploadJobTargetFolder));
         // The extension may be null. It is appended verbatim to the base name, so any leading dot
         // must be part of the value.
         MetaDataFileExtension = metaDataFileExtension;
      }

      public string UploadJobFileNameTemplate { get; }

      public string UploadJobTargetFolder { get; }

      public string MetaDataFileExtension { get; }
   }
}
