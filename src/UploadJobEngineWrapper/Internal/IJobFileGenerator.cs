/*
 * Contract for writing the job file and metadata file for one package.
 */
using SupportPackagesShared.DataTypes;

namespace UploadJobEngineWrapper.Internal
{
   internal interface IJobFileGenerator
   {
      bool CreateFiles(SupportPackageFile supportPackage, Meta metaInformation);
   }
}
