/*
 * Supplies the file name format template, the target folder and the metadata file extension.
 */
namespace UploadJobEngineWrapper.Internal
{
   internal interface IUploadJobFileNameGeneratorSettings
   {
      string UploadJobFileNameTemplate { get; }
      string UploadJobTargetFolder { get; }

      string MetaDataFileExtension { get; }
   }
}
