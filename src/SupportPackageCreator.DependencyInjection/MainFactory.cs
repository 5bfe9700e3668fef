/*
 * Puts the App and Infrastructure service registrations, the given settings and the shared logger
 * factory into one service collection. It also creates a generic host builder whose services
 * already hold all of them, and the class is marked as Windows-only.
 */
using System.Runtime.Versioning;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using SupportPackageCreator.App;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.Crosscutting.Logging;
using SupportPackageCreator.DependencyInjection.Settings;
using SupportPackageCreator.Infrastructure;

namespace SupportPackageCreator.DependencyInjection;

[SupportedOSPlatform("windows")]
public class MainFactory
{
    public void AddDependencies(IServiceCollection serviceCollection, IGeneralSettings generalSettings)
    {
        App.DependencyInjection.AddDependencies(serviceCollection);
        Infrastructure.DependencyInjection.AddDependencies(serviceCollection);
        // The type argument is inferred from the parameter, so this instance is resolved as
        // IGeneralSettings, not as GeneralSettings.
        serviceCollection.AddSingleton(generalSettings);
        serviceCollection.AddSingleton(LoggerProvider.LoggerFactory);
    }

    public HostApplicationBuilder CreateHostForCli(GeneralSettings generalSettings)
    {
        // https://learn.microsoft.com/en-us/dotnet/core/extensions/generic-host
        var builder = Host.CreateApplicationBuilder();

        AddDependencies(builder.Services, generalSettings);

        return builder;
    }
}
