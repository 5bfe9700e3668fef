using Autofac;
using OneClick.Application.ServiceConfiguration;
using OneClick.Application.WizardSettings;
using OneClick.Domain.Contexts.DiagnosisDeviceInformation;

namespace OneClickUI.Wiring
{
    /// <summary>
    /// Applies what the diagnosis platform said about the device at start.
    /// </summary>
    public class CreateConfigurationHelper
    {
        /// <summary>
        /// Reads the external configuration for the platform and country and keeps it for the app.
        /// </summary>
        public void AddConfigurationEntityToConfigurationService(IContainer container, Platform platform, bool chinaIsCurrentCountry)
        {
            var configurationEntity = container.Resolve<IZalveTiaConfigurationReader>().Read(platform, chinaIsCurrentCountry);
            container.Resolve<IConfigurationService>().AddConfigurationEntity(configurationEntity);
        }

        public void SetPlatformInfoToWizardSettings(IContainer container, Platform platform)
        {
            container.Resolve<IWizardSettings>().Platform = platform;
        }
    }
}
