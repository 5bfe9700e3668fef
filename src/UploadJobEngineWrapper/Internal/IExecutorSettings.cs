/*
 * Supplies the file path of the distributor executable to start.
 */
namespace UploadJobEngineWrapper.Internal
{
   internal interface IExecutorSettings
   {
      string SupportPackageDistributorToolPath { get; }
   }
}
