/*
 * Builds a support package through the creation engine and hands each resulting part to the upload
 * engine, with Autofac registrations that wire both engines. CreateAndHandOver first decides on
 * the optional device info attachment and the target zip path. It then awaits the creation, hands
 * the parts over in the order the engine returned them, and reports their paths. The design-time
 * registration adds only the service; the simulation one runs the full registration.
 */
using Autofac;
using Microsoft.Extensions.Logging;
using OneClick.Application.Attachment.Interfaces;
using OneClick.Domain.Contexts.Configuration.SoftRecoveryMode;
using SupportPackageCreationWrapper;
using SupportPackagesShared.DataTypes;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;
using UploadJobEngineWrapper;

namespace OneClick.Infrastructure.SupportPackages.Creator
{
    /// <summary>
    /// Holds the two paths exactly as given; neither is checked or normalised.
    /// </summary>
    public class SupportPackageCreationServiceSettings(string supportPackageResultFolderPath, string deviceInfoFilePath) : ISupportPackageCreationServiceSettings
    {
        public string SupportPackageResultFolderPath { get; } = supportPackageResultFolderPath;
        public string DeviceInfoFilePath { get; } = deviceInfoFilePath;
    }

    /// <summary>
    /// Builds the package with the SupportPackageCreator (through SupportPackageCreationWrapper)
    /// into the result folder, named after the deeplink id, with the device info file as
    /// additional file when there is one, and hands every part to the distributor (through
    /// UploadJobEngineWrapper).
    /// </summary>
    public class SupportPackageService(ISupportPackageCreationServiceSettings settings, ICreateSupportPackageEngine createSupportPackageEngine, IUploadJobEngine uploadJobEngine)
        : ISupportPackageService
    {
        public async Task<IReadOnlyList<string>> CreateAndHandOver(string supportPackageId, string? vehicleId, Meta meta)
        {
            var fileInfoFactory = new FileInfoFactoryWrap();
            // File.Exists gives false for a missing file and also for an empty path, so in those
            // cases the package is built with no additional file.
            IReadOnlyCollection<IFileInfo> additionalFiles = File.Exists(settings.DeviceInfoFilePath)
                ? [fileInfoFactory.Create(settings.DeviceInfoFilePath)]
                : [];
            // Example: result folder C:\Packages and deeplink id 123 give
            // C:\Packages\OneClick_123.zip; a null id gives OneClick_.zip.
            string targetFileName = Path.Combine(settings.SupportPackageResultFolderPath, $"OneClick_{meta.Payload.DeeplinkId}.zip");
            // The null-forgiving operator only quiets the compiler; a null vehicle id reaches the
            // engine unchanged.
            var parts = await createSupportPackageEngine.CreateSupportPackage(supportPackageId, vehicleId!, additionalFiles, null, null, targetFileName);
            foreach (var part in parts)
            {
                // The first part the upload engine refuses ends the loop with an IOException.
                // Parts handed over before it stay handed over, later parts are not offered, and
                // no path list is returned.
                if (!uploadJobEngine.UploadInBackground(part, meta))
                {
                    throw new IOException($"The support package part {part.Path} could not be handed to the distributor.");
                }
            }

            return parts.Select(part => part.Path).ToList();
        }
    }
}

namespace OneClick.Infrastructure.SupportPackages
{
    using OneClick.Infrastructure.SupportPackages.Creator;

    public static class DependencyInjectionExtension
    {
        /// <summary>
        /// The engines read their own settings files when they are created. The soft recovery
        /// mode acts through the external configuration, which names the package.
        /// </summary>
        public static void AddInfrastructureSupportPackages(this ContainerBuilder containerBuilder, SoftRecoverySettings softRecoverySettings, string dpApiBaseUrl, string dpApiKey)
        {
            // Registered through lambdas with Autofac's default lifetime, so every resolution
            // builds a new engine with the captured base URL and key.
            containerBuilder.Register(c => new CreateSupportPackageEngine(c.Resolve<ILoggerFactory>(), dpApiBaseUrl, dpApiKey)).As<ICreateSupportPackageEngine>();
            containerBuilder.Register(c => new UploadJobEngine(c.Resolve<ILoggerFactory>())).As<IUploadJobEngine>();
            containerBuilder.RegisterType<SupportPackageService>().As<ISupportPackageService>();
        }

        public static void AddInfrastructureSupportPackagesForDesignTime(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<SupportPackageService>().As<ISupportPackageService>();
        }

        public static void AddInfrastructureSupportPackagesForSimulation(this ContainerBuilder containerBuilder, SoftRecoverySettings softRecoverySettings, string dpApiBaseUrl, string dpApiKey) =>
            containerBuilder.AddInfrastructureSupportPackages(softRecoverySettings, dpApiBaseUrl, dpApiKey);
    }
}
