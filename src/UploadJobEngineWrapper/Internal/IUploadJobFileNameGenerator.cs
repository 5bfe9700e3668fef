/*
 * Builds the job file path and derives the matching metadata file path from it.
 */
namespace UploadJobEngineWrapper.Internal
{
   internal interface IUploadJobFileNameGenerator
   {
      string CreateUploadJobFileName();
      string CreateMetaFileNameFromJobFileName(string jobFileName);
   }
}
