/*
 * Registers the OpenID Connect service factory; the design-time and simulation variants register
 * exactly the same.
 */
using Autofac;
using OneClick.Application.Authentication.Interfaces;

namespace OneClick.Infrastructure.Authentication;

public static class DependencyInjectionExtension
{
    public static void AddInfrastructureAuthentication(this ContainerBuilder containerBuilder)
    {
        // One shared instance, because Instance is set once by Initialize and read later by the
        // first-page query.
        containerBuilder.RegisterType<OpenIdConnectServiceFactory>()
            .As<IOpenIdConnectServiceFactory>()
            .SingleInstance();
    }

    public static void AddInfrastructureAuthenticationForDesignTime(this ContainerBuilder containerBuilder) => containerBuilder.AddInfrastructureAuthentication();

    public static void AddInfrastructureAuthenticationForSimulation(this ContainerBuilder containerBuilder) => containerBuilder.AddInfrastructureAuthentication();
}
