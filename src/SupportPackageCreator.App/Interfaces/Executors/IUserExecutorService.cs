/*
 * Runs a package's user context programs from their descriptors.
 */
using SupportPackageCreator.App.Domain.ExecutableDescriptors;

namespace SupportPackageCreator.App.Interfaces.Executors;

public interface IUserExecutorService
{
    Task RunUserServiceExecutors(IEnumerable<UserServiceDescriptor> userServiceDescriptors);
}
