/*
 * Registers the ticket-preparation services with Autofac in three variants: live, design time and
 * simulation. Live and simulation register the same client and request-body creator and differ
 * only in the API factory. Design time uses design-time types for the client and the factory and
 * registers no request-body creator. If more than one of these methods runs on the same builder,
 * Autofac resolves the last registration of each service.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.CrossCutting;
using OneClick.CrossCutting.Enums;
using OneClick.Infrastructure.ZalveTia.DesignTime;
using OneClick.Infrastructure.ZalveTia.Fake;
using OneClick.Infrastructure.ZalveTia.Simulation;

namespace OneClick.Infrastructure.ZalveTia;

[ExcludeFromCodeCoverage]
public static class DependencyInjectionExtension
{
    public static void AddInfrastructureZalveTia(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<ZalveTiaClient>()
            .As<IZalveTiaClient>();

        containerBuilder.RegisterType<ZalveTiaApiFactory>()
            .As<IZalveTiaApiFactory>();

        containerBuilder.RegisterType<RequestBodyCreator>()
            .As<IRequestBodyCreator>();
    }

    public static void AddInfrastructureZalveTiaForDesignTime(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<ZalveTiaClientDesignTime>()
            .As<IZalveTiaClient>();

        containerBuilder.RegisterType<ZalveTiaApiFactoryDesignTime>()
            .As<IZalveTiaApiFactory>();
    }
    
    public static void AddInfrastructureZalveTiaForSimulation(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<ZalveTiaClient>()
            .As<IZalveTiaClient>();

        containerBuilder.RegisterType<RequestBodyCreator>()
            .As<IRequestBodyCreator>();
        
        // One shared instance, so SimulationControllerService, ZalveTiaApiFake and
        // ZalveTiaApiFactorySimulation all read and write the same result state.
        containerBuilder.RegisterType<ZalveTiaApiFakeController>()
            .SingleInstance();
        
        // Read once, while the container is built, so changing SimulationSettings.TicketCreation
        // later does not switch the factory. In Live mode real requests are sent, and the fake
        // controller stays registered without being used by the factory.
        if (SimulationSettings.TicketCreation == SimulationOrLive.Live)
        {
            containerBuilder.RegisterType<ZalveTiaApiFactory>()
                .As<IZalveTiaApiFactory>();
        }
        else
        {
            containerBuilder.RegisterType<ZalveTiaApiFactorySimulation>()
                .As<IZalveTiaApiFactory>();
        }
    }
}
