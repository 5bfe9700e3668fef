/*
 * Adds the UI project's registrations to an Autofac builder. ApplicationPrepareService and
 * MainViewModel are single shared instances, and UiThreadDispatcherService is registered as
 * IUiThreadDispatcherService with Autofac's default per-dependency lifetime.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac;
using OneClick.Application;
using OneClickUI.Wiring;

namespace OneClickUI.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class DependencyInjectionExtension
    {
        public static void AddRegistrationsForMainProject(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<ApplicationPrepareService>().SingleInstance();
            containerBuilder.RegisterType<MainViewModel>().SingleInstance();
            containerBuilder.RegisterType<UiThreadDispatcherService>().As<IUiThreadDispatcherService>();
        }
    }
}
