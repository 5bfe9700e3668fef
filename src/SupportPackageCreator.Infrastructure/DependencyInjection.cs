/*
 * Registers the support package creator's parsers, converters, readers, archive wrappers, access
 * control and executor factories with Microsoft's service collection. All are singletons except
 * the creation runner. Each interface gets exactly one implementation, so the order of the chain
 * does not change what gets resolved.
 */
using Microsoft.Extensions.DependencyInjection;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.App.Interfaces.Executors;
using SupportPackageCreator.App.Services;
using SupportPackageCreator.Infrastructure.AttachmentLibWrapper;
using SupportPackageCreator.Infrastructure.Executors;
using SupportPackageCreator.Infrastructure.FileSystem;
using SupportPackageCreator.Infrastructure.SupportPackage;

namespace SupportPackageCreator.Infrastructure;

public static class DependencyInjection
{
    public static void AddDependencies(IServiceCollection serviceCollection)
    {
        // Each call chains on the returned collection. The runner is transient, so every
        // resolution gives a new instance, but a singleton that takes it in its constructor keeps
        // the one it got first.
        serviceCollection.AddSingleton<ISupportPackagesParser, SupportPackagesParser>()
            .AddSingleton<ISessionIdInfuser, SessionIdInfuser>()
            .AddSingleton<IConditionConverter, ConditionConverter>()
            .AddSingleton<ISupportPackageConverter, SupportPackageConverter>()
            .AddSingleton<ISupportPackageReader, SupportPackageReader>()
            .AddSingleton<IIncludeFileSetConverter, IncludeFileSetConverter>()
            .AddSingleton<IFileSetConverter, FileSetConverter>()
            .AddSingleton<IAttachmentPatternParserWrapper, AttachmentPatternParserWrapper>()
            .AddSingleton<IAttachmentZipperWrapper, AttachmentZipperWrapper>()
            .AddSingleton<IAccessControl, AccessControl>()
            .AddSingleton<ISystemExecutorServiceWrapperFactory, SystemExecutorServiceWrapperFactory>()
            .AddSingleton<IUserExecutorServiceFactory, UserExecutorServiceFactory>()
            .AddTransient<ISupportPackageCreationRunner, SupportPackageCreationRunner>()
            .AddSingleton<IFactory, SupportPackageCreationRunnerFactory>();
    }
}
