/*
 * Registers the operating-system services: network information, opening a prepared ticket in the
 * browser, and the environment wrapper. Each has Autofac's default lifetime, so each resolve
 * builds a new object.
 */
using Autofac;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;
using OneClick.Application.ZalveTia.Submission;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;

namespace OneClick.Infrastructure.OperatingSystem;

public static class DependencyInjectionExtension
{
    public static void AddInfrastructureOperatingSystem(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<NetworkInformationService>()
            .As<INetworkInformationService>();
        containerBuilder.RegisterType<SubmitPreparedTicketService>()
            .As<ISubmitPreparedTicketService>();
        containerBuilder.RegisterType<EnvironmentWrap>()
            .As<IEnvironment>();
    }

    public static void AddInfrastructureOperatingSystemForDesignTime(this ContainerBuilder containerBuilder) => containerBuilder.AddInfrastructureOperatingSystem();

    /// <summary>
    /// Simulation registers the same real services, so a simulated run still opens the ticket
    /// address in the browser.
    /// </summary>
    public static void AddInfrastructureOperatingSystemForSimulation(this ContainerBuilder containerBuilder) => containerBuilder.AddInfrastructureOperatingSystem();
}
