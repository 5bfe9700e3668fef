using Autofac;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer;
using OneClick.Application.WizardSettings;

namespace OneClick.Application;

public static class DependencyInjectionExtension
{
    /// <summary>
    /// The ticket being prepared and the wizard's settings live as long as the app; each page is
    /// created anew.
    /// </summary>
    public static void AddRegistrationsForApplicationProject(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<Domain.Contexts.TicketData.TicketData>()
            .AsSelf()
            .As<Domain.Contexts.TicketData.ITicketData>()
            .SingleInstance();
        containerBuilder.RegisterType<WizardSettings.WizardSettings>()
            .As<IWizardSettings>()
            .SingleInstance();
        containerBuilder.RegisterType<TransferPageViewModel>();
    }
}
