/*
 * Starts a process from the given start info without waiting, and reports whether it succeeded.
 */
using SupportToolSystemWrapper.Interfaces;

namespace UploadJobEngineWrapper.Internal
{
   internal interface IOsHelperService
   {
      bool FireAndForget(IProcessStartInfo startInfo);
   }
}
