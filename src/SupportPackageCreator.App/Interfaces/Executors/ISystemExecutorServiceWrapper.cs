/*
 * Runs a package's system context preconditions for one session.
 */
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator.App.Interfaces.Executors;

public interface ISystemExecutorServiceWrapper
{
    Task RunSystemServiceExecutors(PackageId packageId, SessionId sessionId);
}
