/*
 * Abstraction over starting the distributor process, returning whether the start succeeded.
 */
namespace UploadJobEngineWrapper.Internal
{
   internal interface IExecutor
   {
      bool StartupSupportPackageDistributor();
   }
}
