/*
 * Builds the Autofac ContainerBuilder for the UI application. It combines logging, MediatR
 * handlers and pipeline behaviors, application and infrastructure registrations, and settings
 * objects built from appSettings.json. The constructor reads the configuration once into three
 * fields, and every registration method draws on them. CreateContainerBuilder runs the
 * registrations in a fixed sequence and returns the builder unbuilt. Three infrastructure methods
 * register the same settings interfaces for normal runs, design time and simulation. The
 * normal-run method also writes the static SimulationSettings.IntOrProd, which the simulation
 * method reads to choose integration or production endpoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Autofac;

using MediatR;
using MediatR.Extensions.Autofac.DependencyInjection;
using MediatR.Extensions.Autofac.DependencyInjection.Builder;

using Microsoft.Extensions.Logging;

using OneClick.Application;
using OneClick.Application.Attachment.Interfaces;
using OneClick.Application.Authentication.Interfaces;
using OneClick.Application.DiagnosisDeviceInformation.Commands.LoadDeviceInformation.Loaders;
using OneClick.Application.Navigation.NavigationPageViewModels.Attachments;
using OneClick.Application.ProcessExecuter;
using OneClick.Application.ServiceConfiguration;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.Application.ZalveTia.Submission;
using OneClick.CrossCutting;
using OneClick.CrossCutting.Enums;
using OneClick.Domain.Contexts.Configuration.SoftRecoveryMode;
using OneClick.Infrastructure.Authentication;
using OneClick.Infrastructure.Common;
using OneClick.Infrastructure.Configuration;
using OneClick.Infrastructure.DiagnosisPlatformAPI;
using OneClick.Infrastructure.FileSelection;
using OneClick.Infrastructure.OperatingSystem;
using OneClick.Infrastructure.Persistence;
using OneClick.Infrastructure.Screenshot;
using OneClick.Infrastructure.Screenshot.Simulation;
using OneClick.Infrastructure.ScreenshotMarking;
using OneClick.Infrastructure.SupportPackages;
using OneClick.Infrastructure.SupportPackages.Creator;
using OneClick.Infrastructure.VCTX;
using OneClick.Infrastructure.XDIAG;
using OneClick.Infrastructure.ZalveTia;

using OneClickUI.Extensions;

using SupportPackageCreator.Crosscutting.Settings;

namespace OneClickUI.IoC
{
    /// <summary>
    /// One instance can produce several builders, and each call registers the same
    /// SoftRecoverySettings instance and fresh settings objects built from the same stored values.
    /// </summary>
    public class ContainerBuilderFactory
    {
        /// <summary>
        /// A static field initializer runs inside the static constructor, so
        /// GetCurrentMethod().DeclaringType yields ContainerBuilderFactory and the logger takes
        /// that category; the ! only silences the nullable warning.
        /// </summary>
        private static readonly ILogger Logger = LoggerProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType!);
        /// <summary>
        /// Built once from AppSettings.SoftRecoveryModeActive, then both registered as an instance
        /// and passed to the support package infrastructure in the normal and simulation paths.
        /// </summary>
        private readonly SoftRecoverySettings _softRecoverySettings;
        /// <summary>
        /// Bound from the "ApplicationSettings" section and the source of every path, URL, client
        /// ID and timing value handed to the settings instances below.
        /// </summary>
        private readonly AppSettings _appSettings;
        /// <summary>
        /// Holds the local Diagnosis Platform API base URL and key, shared by the diagnose platform
        /// and support package registrations.
        /// </summary>
        private readonly EnvironmentSettings _environmentSettings;

        /// <summary>
        /// Configuration is read here and kept in fields, and the registration methods only read
        /// those fields, so all builders from this instance see the same values.
        /// </summary>
        public ContainerBuilderFactory(IEnvironmentGetter environmentGetter)
        {
            var settingsReader = new AppSettingsReader("appSettings.json");
            // The section name must match the key used in appSettings.json for the binding to find
            // the values.
            _appSettings = settingsReader.GetApplicationSettingsFromConfigFile<AppSettings>("ApplicationSettings");

            var softRecoverySettingsFactory = new SoftRecoverySettingsFactory();
            // The soft recovery flag from the configuration is the only input the factory gets
            // here.
            _softRecoverySettings = softRecoverySettingsFactory.Create(_appSettings.SoftRecoveryModeActive);

            _environmentSettings = new EnvironmentSettings(
                $"http://localhost:{environmentGetter.GetDpApiPort()}",
                _appSettings.DiagnosisPlatformApiKey);
        }

        /// <summary>
        /// Registration order matters because in Autofac the last registration of a service is the
        /// default for single resolution. Later steps therefore take precedence over earlier ones
        /// for the same interface. The builder is returned unbuilt, so the caller must still call
        /// Build.
        /// </summary>
        public ContainerBuilder CreateContainerBuilder()
        {
            var containerBuilder = new ContainerBuilder();

            // Exposes the same LoggerFactory the static Logger field uses, so components built by
            // the container log through one factory.
            containerBuilder
                .RegisterInstance(LoggerProvider.LoggerFactory)
                .As<ILoggerFactory>()
                .SingleInstance();
            // Open generic mapping, so any ILogger<T> resolves to Logger<T> closed over the
            // requesting type; SingleInstance then gives one logger per closed type.
            containerBuilder
                .RegisterGeneric(typeof(Logger<>))
                .As(typeof(ILogger<>))
                .SingleInstance();

            // A new WrappingWriter per built container, made resolvable as TextWriter inside
            // AddMediator.
            AddMediator(new WrappingWriter(), containerBuilder);

            // Application, infrastructure loader and UI project registrations come before
            // infrastructure, so infrastructure registrations of the same interface become the
            // defaults.
            containerBuilder.AddRegistrationsForApplicationProject();

            containerBuilder.RegisterInfrastructureLoaders();

            containerBuilder.AddRegistrationsForMainProject();

            // Always takes the persistence plus normal-run infrastructure path.
            this.AddInfrastructureToContainerBuilder(containerBuilder);

            // Registered last, so this instance wins over any earlier registration of the same
            // service.
            containerBuilder.RegisterInstance(_softRecoverySettings);

            return containerBuilder;
        }

        /// <summary>
        /// Registers the real infrastructure modules, then settings instances built from the
        /// configuration, then the endpoint settings chosen by the integration flag.
        /// </summary>
        private void AddInfrastructureForDebugAndRelease(ContainerBuilder containerBuilder)
        {
            containerBuilder.AddInfrastructureAuthentication();
            containerBuilder.AddInfrastructureCommon();
            containerBuilder.AddInfrastructureDiagnosePlatform(_environmentSettings);
            containerBuilder.AddInfrastructureFileSelection();
            containerBuilder.AddInfrastructureOperatingSystem();
            containerBuilder.AddInfrastructureZalveTia();
            containerBuilder.AddInfrastructureScreenshot();
            containerBuilder.AddInfrastructureScreenshotMarking();
            // Support packages receive the soft recovery settings and the local Diagnosis Platform
            // URL and key directly rather than through the container.
            containerBuilder.AddInfrastructureSupportPackages(_softRecoverySettings, _environmentSettings.DpApiBaseUrl, _environmentSettings.DpApiKey);
            containerBuilder.AddInfrastructureVCTX();
            containerBuilder.AddInfrastructureXDIAG();
            containerBuilder.AddInfrastructureConfiguration();

            // All four external configuration paths, for the default and soft recovery modes and
            // their China variants, are handed over together; choosing among them is left to the
            // consumer of these settings.
            containerBuilder.RegisterInstance<IZalveTiaConfigurationReaderSettings>(new ZalveTiaConfigurationReaderSettings(
                _appSettings.ExternalConfigurationPathForDefaultMode,
                _appSettings.ExternalConfigurationPathForSoftRecoveryMode,
                _appSettings.ExternalConfigurationPathForDefaultModeInChina,
                _appSettings.ExternalConfigurationPathForSoftRecoveryModeInChina));

            containerBuilder.RegisterInstance<ISubmitPreparedTicketSettings>(new SubmitPreparedTicketSettings(
                _appSettings.GarritecSupportSystemHomepage,
                _appSettings.GarritecSupportSystemHomepageInChina));

            containerBuilder.RegisterInstance<ISupportPackageCreationServiceSettings>(new SupportPackageCreationServiceSettings(
                _appSettings.SupportPackageResultFolderPath,
                _appSettings.DeviceInfoFilePath));

            containerBuilder.RegisterInstance<IScreenshotFileEditServiceSettings>(new AddMarkingToolCallerServiceSettings(
                _appSettings.ScreenshotEditorToolPath));

            containerBuilder.RegisterInstance<IScreenshotOrVideoCreationServiceSettings>(new ScreenshotToolCallerServiceSettings(
                _appSettings.ScreenshotOrVideoCreatorToolPath));

            // A one-element list holding only the screenshot tool output path.
            containerBuilder.RegisterInstance<IAttachmentSelectionPageViewModelSettings>(new AttachmentSelectionPageViewModelSettings(new List<string>
            {
                _appSettings.ScreenshotToolOutputPath
            }));

            // Writes process-wide static state on every call; AddInfrastructureForSimulation reads
            // this value rather than the configuration flag.
            SimulationSettings.IntOrProd = _appSettings.UseIntegrationSettings ? IntOrProd.Int : IntOrProd.Prod;

            // Only the base URLs, the OIDC client ID and the refresh token store environment
            // differ between the branches. Endpoint paths, token expiration, source system path,
            // support entry and XSF retrieval timings are shared. With UseIntegrationSettings set
            // to true, the Int URLs and OpenIdConnectClientIdInt are used.
            if (SimulationSettings.IntOrProd == IntOrProd.Int)
            {
                Logger.LogInformation("Using settings for INTEGRATION is enabled for OpenIdConnectService and ZalveTiaClient.");

                // The refresh token store is created with the Int environment value to match the
                // Int OIDC base URL and client ID above.
                containerBuilder.RegisterInstance<IOpenIdConnectServiceFactorySettings>(new OpenIdConnectServiceFactorySettings(
                    _appSettings.GasOidcServiceBaseUrlInt,
                    _appSettings.OpenIdConnectClientIdInt,
                    _appSettings.OpenIdConnectAccessTokenDefaultExpirationInSeconds,
                    _appSettings.OpenIdConnectAuthorizationEndpointPath,
                    _appSettings.OpenIdConnectLogoutEndpointPath,
                    _appSettings.OpenIdConnectRevokeTokenEndpointPath,
                    _appSettings.OpenIdConnectTokenEndpointPath,
                    _appSettings.OpenIdConnectUserInfoEndpointPath,
                    new RefreshTokenUserSettingsStore(OpenIdConnect.Enums.OpenIdConnectEnvironment.Int)));

                // ZalveTia settings carry both the regular and the China base URL plus the XSF ID
                // retry delay and overall retrieval time.
                containerBuilder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
                    _appSettings.ZalveTiaBaseUrlInt,
                    _appSettings.ZalveTiaBaseUrlIntInChina,
                    _appSettings.SupportPackageServiceBaseUrlInt,
                    _appSettings.SourceSystemPath,
                    _appSettings.SupportEntry,
                    _appSettings.DelayTimeForXsfIdRetrievalBetweenRetries,
                    _appSettings.OverallTimeForXsfIdRetrieval));

                // User information uses the integration base URL in this branch.
                containerBuilder.RegisterInstance<IUserInformationServiceSettings>(new UserInformationServiceSettings(
                    _appSettings.UserInfoServiceBaseUrlInt));
            }
            else
            {
                // Production mirror of the branch above, using the non-Int base URLs and
                // OpenIdConnectClientIdProd.
                Logger.LogInformation("Using settings for PRODUCTION is enabled for OpenIdConnectService and ZalveTiaClient.");

                // Paired with a refresh token store for the Prod environment so the store matches
                // the production client ID.
                containerBuilder.RegisterInstance<IOpenIdConnectServiceFactorySettings>(new OpenIdConnectServiceFactorySettings(
                    _appSettings.GasOidcServiceBaseUrl,
                    _appSettings.OpenIdConnectClientIdProd,
                    _appSettings.OpenIdConnectAccessTokenDefaultExpirationInSeconds,
                    _appSettings.OpenIdConnectAuthorizationEndpointPath,
                    _appSettings.OpenIdConnectLogoutEndpointPath,
                    _appSettings.OpenIdConnectRevokeTokenEndpointPath,
                    _appSettings.OpenIdConnectTokenEndpointPath,
                    _appSettings.OpenIdConnectUserInfoEndpointPath,
                    new RefreshTokenUserSettingsStore(OpenIdConnect.Enums.OpenIdConnectEnvironment.Prod)));

                containerBuilder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
                    _appSettings.ZalveTiaBaseUrl,
                    _appSettings.ZalveTiaBaseUrlInChina,
                    _appSettings.SupportPackageServiceBaseUrl,
                    _appSettings.SourceSystemPath,
                    _appSettings.SupportEntry,
                    _appSettings.DelayTimeForXsfIdRetrievalBetweenRetries,
                    _appSettings.OverallTimeForXsfIdRetrieval));

                containerBuilder.RegisterInstance<IUserInformationServiceSettings>(new UserInformationServiceSettings(
                    _appSettings.UserInfoServiceBaseUrl));
            }
        }

        /// <summary>
        /// Uses the design-time variants of every infrastructure module and hard-wires the OIDC and
        /// ZalveTia client settings to integration values, ignoring SimulationSettings.IntOrProd.
        /// Unlike the normal path, it also registers screenshot simulation settings.
        /// </summary>
        private void AddInfrastructureForDesignTime(ContainerBuilder containerBuilder)
        {
            containerBuilder.AddInfrastructureAuthenticationForDesignTime();
            containerBuilder.AddInfrastructureCommonForDesignTime();
            containerBuilder.AddInfrastructureDiagnosePlatformForDesignTime();
            containerBuilder.AddInfrastructureFileSelectionForDesignTime();
            containerBuilder.AddInfrastructureOperatingSystemForDesignTime();
            containerBuilder.AddInfrastructureZalveTiaForDesignTime();
            containerBuilder.AddInfrastructureScreenshotForDesignTime();
            containerBuilder.AddInfrastructureScreenshotMarkingForDesignTime();
            containerBuilder.AddInfrastructureSupportPackagesForDesignTime();
            containerBuilder.AddInfrastructureVCTXForDesignTime();
            containerBuilder.AddInfrastructureXDIAGForDesignTime();
            containerBuilder.AddInfrastructureConfigurationForDesignTime();

            // Manual settings
            containerBuilder.RegisterInstance<IZalveTiaConfigurationReaderSettings>(new ZalveTiaConfigurationReaderSettings(
                    _appSettings.ExternalConfigurationPathForDefaultMode,
                    _appSettings.ExternalConfigurationPathForSoftRecoveryMode,
                    _appSettings.ExternalConfigurationPathForDefaultModeInChina,
                    _appSettings.ExternalConfigurationPathForSoftRecoveryModeInChina));

            // No branching here: integration OIDC base URL, client ID and refresh token
            // environment are always used.
            containerBuilder.RegisterInstance<IOpenIdConnectServiceFactorySettings>(new OpenIdConnectServiceFactorySettings(
                _appSettings.GasOidcServiceBaseUrlInt,
                _appSettings.OpenIdConnectClientIdInt,
                _appSettings.OpenIdConnectAccessTokenDefaultExpirationInSeconds,
                _appSettings.OpenIdConnectAuthorizationEndpointPath,
                _appSettings.OpenIdConnectLogoutEndpointPath,
                _appSettings.OpenIdConnectRevokeTokenEndpointPath,
                _appSettings.OpenIdConnectTokenEndpointPath,
                _appSettings.OpenIdConnectUserInfoEndpointPath,
                new RefreshTokenUserSettingsStore(OpenIdConnect.Enums.OpenIdConnectEnvironment.Int)));

            // ZalveTia client always gets the integration base URLs and support package service
            // URL in this path.
            containerBuilder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
                _appSettings.ZalveTiaBaseUrlInt,
                _appSettings.ZalveTiaBaseUrlIntInChina,
                _appSettings.SupportPackageServiceBaseUrlInt,
                _appSettings.SourceSystemPath,
                _appSettings.SupportEntry,
                _appSettings.DelayTimeForXsfIdRetrievalBetweenRetries,
                _appSettings.OverallTimeForXsfIdRetrieval));

            containerBuilder.RegisterInstance<ISubmitPreparedTicketSettings>(new SubmitPreparedTicketSettings(
                _appSettings.GarritecSupportSystemHomepage,
                _appSettings.GarritecSupportSystemHomepageInChina));

            // Registered with the non-Int UserInfoServiceBaseUrl even though the OIDC and ZalveTia
            // settings above use integration values.
            containerBuilder.RegisterInstance<IUserInformationServiceSettings>(new UserInformationServiceSettings(
                    _appSettings.UserInfoServiceBaseUrl));

            containerBuilder.RegisterInstance<ISupportPackageCreationServiceSettings>(new SupportPackageCreationServiceSettings(
                _appSettings.SupportPackageResultFolderPath,
                _appSettings.DeviceInfoFilePath));

            containerBuilder.RegisterInstance<IScreenshotFileEditServiceSettings>(new AddMarkingToolCallerServiceSettings(
                _appSettings.ScreenshotEditorToolPath));

            containerBuilder.RegisterInstance<IScreenshotOrVideoCreationServiceSettings>(new ScreenshotToolCallerServiceSettings(
                _appSettings.ScreenshotOrVideoCreatorToolPath));

            containerBuilder.RegisterInstance<IAttachmentSelectionPageViewModelSettings>(new AttachmentSelectionPageViewModelSettings(new List<string>
            {
                _appSettings.ScreenshotToolOutputPath
            }));

            // A separate one-element list with the same screenshot output path, given to the
            // simulated screenshot service.
            containerBuilder.RegisterInstance<IScreenshotOrVideoCreationServiceSimulationSettings>(new ScreenshotOrVideoCreationServiceSimulationSettings(new List<string>
            {
                _appSettings.ScreenshotToolOutputPath
            }));
        }

        /// <summary>
        /// Public, uses the simulation variants of most infrastructure modules, and registers the
        /// same settings instances as the normal path plus the screenshot simulation settings. It
        /// never assigns SimulationSettings.IntOrProd, so the endpoint choice depends on the value
        /// last written to that static.
        /// </summary>
        public void AddInfrastructureForSimulation(ContainerBuilder containerBuilder)
        {
            containerBuilder.AddInfrastructureAuthenticationForSimulation();
            containerBuilder.AddInfrastructureCommonForSimulation();
            containerBuilder.AddInfrastructureDiagnosePlatformForSimulation();
            containerBuilder.AddInfrastructureFileSelectionForSimulation();
            containerBuilder.AddInfrastructureOperatingSystemForSimulation();
            containerBuilder.AddInfrastructureZalveTia();
            containerBuilder.AddInfrastructureScreenshotForSimulation();
            containerBuilder.AddInfrastructureScreenshotMarkingForSimulation();
            // Receives the same soft recovery settings and Diagnosis Platform URL and key as the
            // normal-run path.
            containerBuilder.AddInfrastructureSupportPackagesForSimulation(_softRecoverySettings, _environmentSettings.DpApiBaseUrl, _environmentSettings.DpApiKey);
            containerBuilder.AddInfrastructureVCTXForSimulation();
            containerBuilder.AddInfrastructureXDIAGForSimulation();
            containerBuilder.AddInfrastructureConfigurationForSimulation();

            containerBuilder.RegisterInstance<IZalveTiaConfigurationReaderSettings>(new ZalveTiaConfigurationReaderSettings(
                _appSettings.ExternalConfigurationPathForDefaultMode,
                _appSettings.ExternalConfigurationPathForSoftRecoveryMode,
                _appSettings.ExternalConfigurationPathForDefaultModeInChina,
                _appSettings.ExternalConfigurationPathForSoftRecoveryModeInChina));

            containerBuilder.RegisterInstance<ISubmitPreparedTicketSettings>(new SubmitPreparedTicketSettings(
                _appSettings.GarritecSupportSystemHomepage,
                _appSettings.GarritecSupportSystemHomepageInChina));

            containerBuilder.RegisterInstance<ISupportPackageCreationServiceSettings>(new SupportPackageCreationServiceSettings(
                _appSettings.SupportPackageResultFolderPath,
                _appSettings.DeviceInfoFilePath));

            containerBuilder.RegisterInstance<IScreenshotFileEditServiceSettings>(new AddMarkingToolCallerServiceSettings(
                _appSettings.ScreenshotEditorToolPath));

            containerBuilder.RegisterInstance<IScreenshotOrVideoCreationServiceSettings>(new ScreenshotToolCallerServiceSettings(
                _appSettings.ScreenshotOrVideoCreatorToolPath));

            containerBuilder.RegisterInstance<IAttachmentSelectionPageViewModelSettings>(new AttachmentSelectionPageViewModelSettings(new List<string>
            {
                _appSettings.ScreenshotToolOutputPath
            }));

            // Lets the simulated screenshot service work with the configured screenshot output
            // path.
            containerBuilder.RegisterInstance<IScreenshotOrVideoCreationServiceSimulationSettings>(new ScreenshotOrVideoCreationServiceSimulationSettings(new List<string>
            {
                _appSettings.ScreenshotToolOutputPath
            }));

            // Reads the shared static set in AddInfrastructureForDebugAndRelease; the branches
            // register the same Int or Prod endpoint settings as that method, without logging.
            if (SimulationSettings.IntOrProd == IntOrProd.Int)
            {
                containerBuilder.RegisterInstance<IOpenIdConnectServiceFactorySettings>(new OpenIdConnectServiceFactorySettings(
                    _appSettings.GasOidcServiceBaseUrlInt,
                    _appSettings.OpenIdConnectClientIdInt,
                    _appSettings.OpenIdConnectAccessTokenDefaultExpirationInSeconds,
                    _appSettings.OpenIdConnectAuthorizationEndpointPath,
                    _appSettings.OpenIdConnectLogoutEndpointPath,
                    _appSettings.OpenIdConnectRevokeTokenEndpointPath,
                    _appSettings.OpenIdConnectTokenEndpointPath,
                    _appSettings.OpenIdConnectUserInfoEndpointPath,
                    new RefreshTokenUserSettingsStore(OpenIdConnect.Enums.OpenIdConnectEnvironment.Int)));

                containerBuilder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
                    _appSettings.ZalveTiaBaseUrlInt,
                    _appSettings.ZalveTiaBaseUrlIntInChina,
                    _appSettings.SupportPackageServiceBaseUrlInt,
                    _appSettings.SourceSystemPath,
                    _appSettings.SupportEntry,
                    _appSettings.DelayTimeForXsfIdRetrievalBetweenRetries,
                    _appSettings.OverallTimeForXsfIdRetrieval));

                containerBuilder.RegisterInstance<IUserInformationServiceSettings>(new UserInformationServiceSettings(
                    _appSettings.UserInfoServiceBaseUrlInt));
            }
            else
            {
                containerBuilder.RegisterInstance<IOpenIdConnectServiceFactorySettings>(new OpenIdConnectServiceFactorySettings(
                    _appSettings.GasOidcServiceBaseUrl,
                    _appSettings.OpenIdConnectClientIdProd,
                    _appSettings.OpenIdConnectAccessTokenDefaultExpirationInSeconds,
                    _appSettings.OpenIdConnectAuthorizationEndpointPath,
                    _appSettings.OpenIdConnectLogoutEndpointPath,
                    _appSettings.OpenIdConnectRevokeTokenEndpointPath,
                    _appSettings.OpenIdConnectTokenEndpointPath,
                    _appSettings.OpenIdConnectUserInfoEndpointPath,
                    new RefreshTokenUserSettingsStore(OpenIdConnect.Enums.OpenIdConnectEnvironment.Prod)));

                containerBuilder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
                    _appSettings.ZalveTiaBaseUrl,
                    _appSettings.ZalveTiaBaseUrlInChina,
                    _appSettings.SupportPackageServiceBaseUrl,
                    _appSettings.SourceSystemPath,
                    _appSettings.SupportEntry,
                    _appSettings.DelayTimeForXsfIdRetrievalBetweenRetries,
                    _appSettings.OverallTimeForXsfIdRetrieval));

                containerBuilder.RegisterInstance<IUserInformationServiceSettings>(new UserInformationServiceSettings(
                    _appSettings.UserInfoServiceBaseUrl));
            }
        }

        /// <summary>
        /// Persistence is registered first, then the normal-run infrastructure and its settings.
        /// </summary>
        private void AddInfrastructureToContainerBuilder(ContainerBuilder containerBuilder)
        {
            containerBuilder.AddInfrastructurePersistence();
            this.AddInfrastructureForDebugAndRelease(containerBuilder);
        }

        /// <summary>
        /// Registers MediatR's own types, the application's request, notification and exception
        /// handlers, a TextWriter and four pipeline behaviors. It then adds the library-driven
        /// MediatR registration built from the application assembly.
        /// </summary>
        public void AddMediator(WrappingWriter writer, ContainerBuilder containerBuilder)
        {
            // Every type in the MediatR assembly is registered under all its interfaces, which
            // makes IMediator and the related interfaces resolvable.
            containerBuilder
                .RegisterAssemblyTypes(typeof(IMediator).GetTypeInfo().Assembly)
                .AsImplementedInterfaces();

            // The application assembly is located through a type it contains; handlers are scanned
            // from that assembly.
            var applicationAssembly = typeof(OneClick.Application.DependencyInjectionExtension).GetTypeInfo().Assembly;

            // AsClosedTypesOf selects only the types that implement a closed form of the open
            // interface, such as IRequestHandler<SomeCommand, SomeResult>.
            containerBuilder
                .RegisterAssemblyTypes(new[] { applicationAssembly })
                .AsClosedTypesOf(typeof(IRequestHandler<,>))
                .AsImplementedInterfaces();

            containerBuilder
                .RegisterAssemblyTypes(new[] { applicationAssembly })
                .AsClosedTypesOf(typeof(INotificationHandler<>))
                .AsImplementedInterfaces();

            // The request exception handler, with three type parameters, and the exception action
            // are scanned only by this loop; the other two interfaces repeat the scans above.
            IEnumerable<Type> openTypes = new[]
            {
                typeof(IRequestHandler<,>),
                typeof(MediatR.Pipeline.IRequestExceptionHandler<,,>),
                typeof(MediatR.Pipeline.IRequestExceptionAction<,>),
                typeof(INotificationHandler<>)
            };

            foreach (var openType in openTypes)
            {
                containerBuilder
                    .RegisterAssemblyTypes(new[] { typeof(OneClick.Application.DependencyInjectionExtension).GetTypeInfo().Assembly })
                    .AsClosedTypesOf(openType)
                    .AsImplementedInterfaces();
            }

            // The writer passed in is resolvable wherever a TextWriter is requested.
            containerBuilder.RegisterInstance(writer).As<TextWriter>();

            // Open generic behaviors close over each request and response type at resolution.
            // Autofac yields IEnumerable<IPipelineBehavior<,>> in registration order, so the order
            // of these four sets the order MediatR receives them.
            containerBuilder
                .RegisterGeneric(typeof(MediatR.Pipeline.RequestPostProcessorBehavior<,>))
                .As(typeof(MediatR.IPipelineBehavior<,>));
            containerBuilder
                .RegisterGeneric(typeof(MediatR.Pipeline.RequestPreProcessorBehavior<,>))
                .As(typeof(MediatR.IPipelineBehavior<,>));
            containerBuilder
                .RegisterGeneric(typeof(MediatR.Pipeline.RequestExceptionActionProcessorBehavior<,>))
                .As(typeof(MediatR.IPipelineBehavior<,>));
            containerBuilder
                .RegisterGeneric(typeof(MediatR.Pipeline.RequestExceptionProcessorBehavior<,>))
                .As(typeof(MediatR.IPipelineBehavior<,>));

            // The library builder scans the assembly that contains MainComponentSelectionCommand,
            // registers open generic handler types too, and uses scoped registrations, so handler
            // instances are shared within one lifetime scope.
            var mediatRConfiguration = MediatRConfigurationBuilder
                .Create(
                    typeof(OneClick.Application.TicketData.Commands.SetMainComponentSelection.MainComponentSelectionCommand).Assembly)
                .WithAllOpenGenericHandlerTypesRegistered()
                .WithRegistrationScope(RegistrationScope.Scoped)
                .Build();


            // These registrations are added after the manual ones above. Where both register the
            // same service, this one becomes the default for single resolution, while collection
            // resolution returns all of them.
            containerBuilder.RegisterMediatR(mediatRConfiguration);
        }
    }
}
