/*
 * Registers the app's services and system wrappers as singletons, so every resolution of one of
 * these interfaces from a container built on this collection shares one instance. Each call
 * returns the collection, which lets the registrations chain.
 */
using SupportPackageCreator.App.Interfaces;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace SupportPackageCreator.App;

public static class DependencyInjection
{
    public static void AddDependencies(IServiceCollection serviceCollection)
    {
        serviceCollection.AddSingleton<ICliSessionFactory, Domain.CliSessionFactory>()
            .AddSingleton<IMemoryMappedFileReader, Services.MemoryMappedFileReader>()
            .AddSingleton<IProcess, ProcessWrap>()
            .AddSingleton<IFileInfoFactory, FileInfoFactoryWrap>()
            .AddSingleton<IDateTime, DateTimeWrap>()
            .AddSingleton<IEnvironment, EnvironmentWrap>();
    }
}
