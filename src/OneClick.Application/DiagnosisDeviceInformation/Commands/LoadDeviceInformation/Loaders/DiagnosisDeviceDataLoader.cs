using Autofac;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;
using OneClick.Application.ServiceConfiguration;
using OneClick.Domain.Contexts.TicketData;

namespace OneClick.Application.DiagnosisDeviceInformation.Commands.LoadDeviceInformation.Loaders;

/// <summary>
/// Loads one part of the ticket's device information.
/// </summary>
public interface IDeviceInformationLoader
{
    Task Load();
}

/// <summary>
/// The device's hardware id and country from the diagnosis platform, and the application the
/// ticket comes from as the configuration names it.
/// </summary>
public class DiagnosisDeviceDataLoader(
    Domain.Contexts.TicketData.TicketData ticketData,
    IHardwareIdService hardwareIdService,
    ICountryIsoService countryIsoService,
    IConfigurationService configurationService) : IDeviceInformationLoader
{
    public async Task Load()
    {
        ticketData.DiagnosisDeviceData = new DiagnosisDeviceData(
            ticketData.DiagnosisDeviceData?.SystemNumber,
            await hardwareIdService.GetHardwareId(),
            await countryIsoService.IsChinaTheCurrentCountry());
        if (configurationService.ConfigurationEntity is { } configuration)
        {
            ticketData.SourceApplication = new SourceApplication(configuration.SourceApplicationLabel);
        }
    }
}

public static class LoaderRegistration
{
    public static void RegisterInfrastructureLoaders(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<DiagnosisDeviceDataLoader>().As<IDeviceInformationLoader>();
    }
}
