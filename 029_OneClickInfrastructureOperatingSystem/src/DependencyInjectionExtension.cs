using Autofac;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;

namespace OneClick.Infrastructure.OperatingSystem;

public static class DependencyInjectionExtension
{
    public static void AddInfrastructureOperatingSystem(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<NetworkInformationService>()
            .As<INetworkInformationService>();
    }
}
