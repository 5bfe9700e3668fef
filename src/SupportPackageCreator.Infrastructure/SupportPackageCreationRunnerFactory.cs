using Microsoft.Extensions.DependencyInjection;
using SupportPackageCreator.App.Interfaces;

namespace SupportPackageCreator.Infrastructure;

/// <summary>
/// Gives a new runner for every build, so the results of one run are not mixed with another's.
/// </summary>
public class SupportPackageCreationRunnerFactory : IFactory
{
    private readonly IServiceProvider _serviceProvider;

    public SupportPackageCreationRunnerFactory(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public ISupportPackageCreationRunner Build() => _serviceProvider.GetRequiredService<ISupportPackageCreationRunner>();
}
