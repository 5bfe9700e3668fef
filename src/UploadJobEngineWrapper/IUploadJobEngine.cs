/*
 * Contract for handing a support package and its metadata over for background upload, reporting
 * success as a bool.
 */
using SupportPackagesShared.DataTypes;

namespace UploadJobEngineWrapper
{
   public interface IUploadJobEngine
   {
      bool UploadInBackground(SupportPackageFile supportPackage, Meta metaInformation);
   }
}
