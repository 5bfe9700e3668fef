/*
 * Runs a process to completion and reports its exit code.
 */
namespace SupportPackageCreationWrapper.Internal;

using SupportToolSystemWrapper.Interfaces;

internal interface IOsHelperService
{
    int Execute(IProcessStartInfo startInfo);
}
