/*
 * Starts the WPF application: it logs a version banner, sets the working directory to the
 * application base directory, then builds the Autofac container on a pool thread and blocks until
 * that finishes. Container creation resolves the platform and country services, writes
 * configuration from them, and assigns the static Container at its end. If creation throws, leaves
 * Container null, or returns a DpApiException message, OnStartup shows an ErrorWindow whose
 * closing exits the process with code -1. Otherwise it resolves MainViewModel and
 * ApplicationPrepareService, starts preparation without awaiting it, and shows MainWindow.
 * Unhandled dispatcher exceptions are marked handled and reported in a modal message box.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Autofac;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;
using OneClick.CrossCutting;
using OneClick.Application.Common.Exceptions;
using OneClickUI.Dialogs;
using OneClickUI.IoC;
using OneClickUI.Properties;
using OneClickUI.Wiring;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using OneClick.Domain.Contexts.DiagnosisDeviceInformation;

namespace OneClickUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class App : Application
    {
        /// <summary>
        /// Assigned only at the end of CreateContainer, after configuration succeeded or a
        /// DpApiException was turned into a message; until then it holds null despite the
        /// null-forgiving initializer, which OnStartup checks.
        /// </summary>
        public static IContainer Container { get; private set; } = null!;
        
        private static readonly ILogger Logger = LoggerProvider.GetLogger(MethodBase.GetCurrentMethod()!.DeclaringType!);

        private void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs ex)
        {
            ShowUnhandledException(ex);
        }

        private void ShowUnhandledException(DispatcherUnhandledExceptionEventArgs ex)
        {
            // Prevent default unhandled exception processing; set before the handler returns,
            // since the dispatcher reads it then.
            ex.Handled = true;

            // Posting the dialog with BeginInvoke lets this handler return first, before the modal
            // box starts its own message loop.
            Current.Dispatcher.BeginInvoke(() =>
            {
                const string Message = "An (unexpected) exception occurred and was caught by OneClick AppDispatcherUnhandledException method.";
                Logger.LogError(ex.Exception, Message);
                
                Logger.LogInformation("Will show message box to user with message from exception.");
                var vm = new SimpleMessageBoxViewModel(ex.Exception.Message ?? "", SimpleMessageBoxType.Error, OneClickUI.Properties.Resources.OkButton);
                new SimpleMessageBoxView { DataContext = vm }.ShowDialog();
            });
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            LogStartup();
            
            // We need to set the current directory to the base directory of the application. We encountered issues (environment variables not existing)
            // with the current directory not being set to the base directory of the application.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Logger.LogInformation("Working dir set to: {dir}", Directory.GetCurrentDirectory());
            
            string? startupErrorMessage = null;
            try
            {
                // Running CreateContainer through Task.Run lets its awaits resume on pool threads;
                // calling it directly and blocking on Result here would stall the dispatcher
                // thread those awaits would try to resume on. Result rethrows any failure wrapped
                // in an AggregateException, handled below.
                startupErrorMessage = Task.Run(CreateContainer).Result;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error while creating ioc container. Creation task is faulted. Will show message box to user and exit application.");
                var window = new ErrorWindow(OneClickUI.Properties.Resources.UnhandledExceptionShutdownApplicationLabel + ex.Message);
                // Closing the error window ends the process with exit code -1 instead of a normal
                // WPF shutdown; each startup failure below follows the same pattern.
                window.Closed += (sender, args) =>
                {
                    Logger.LogError("The application exits with exit code -1");
                    Environment.Exit(-1);
                };
                window.Show();
                return;
            }

            // Guards the case where creation returned without Container holding an instance; the
            // error window then shows only the generic shutdown text.
            bool containerCreationFailed = Container is null;
            if (containerCreationFailed)
            {
                Logger.LogError("Could not startup successfully: the ioc container is null. Will show message box to user and exit application.");
                var window = new ErrorWindow(OneClickUI.Properties.Resources.UnhandledExceptionShutdownApplicationLabel);
                window.Closed += (sender, args) =>
                {
                    Logger.LogError("The application exits with exit code -1");
                    Environment.Exit(-1);
                };
                window.Show();
                return;
            }

            // A non-null message comes only from the DpApiException branch of CreateContainer,
            // where the container was still built and assigned, yet the window shows the joined
            // exception chain and the application still exits.
            bool startupFailed = startupErrorMessage is not null;
            if (startupFailed)
            {
                Logger.LogError("Could not startup successfully: the container creation encountered errors (dpapi?). Will show message box to user and exit application.");
                var window = new ErrorWindow(startupErrorMessage!);
                window.Closed += (sender, args) =>
                {
                    Logger.LogError("The application exits with exit code -1");
                    Environment.Exit(-1);
                };
                window.Show();
                return;
            }
            
            {
                // Resolved before preparation starts so the continuation can hand the finished
                // service to it; the view model begins in its loading state.
                var mainViewModel = Container.Resolve<MainViewModel>();

                var applicationPreparer = Container.Resolve<ApplicationPrepareService>();
                // Prepare is not awaited; the continuation runs whether it succeeded or faulted,
                // and without a scheduler argument it need not run on the UI thread, which is why
                // MainViewModel marshals its error dialog through the dispatcher.
                applicationPreparer.Prepare().ContinueWith(task =>
                {
                    mainViewModel.ApplicationPreparationFinished(applicationPreparer);
                });
            }
            // The main window opens at once while preparation continues in the background.
            new MainWindow().Show();
        }
        
        private async Task<string?> CreateContainer()
        {
            string? errorResultMessage = null;

            ContainerBuilderFactory containerBuilderFactory = new ContainerBuilderFactory(new EnvironmentGetter());
            ContainerBuilder containerBuilder = containerBuilderFactory.CreateContainerBuilder();

            IContainer? container = containerBuilder.Build();

            // Logs the concrete implementation type of every registration, sorted and one per
            // line, at trace level.
            var allMappings = string.Join(Environment.NewLine, container.ComponentRegistry.Registrations.Select(r => r.Activator.LimitType.ToString()).OrderBy(s1 => s1));
            Logger.LogTrace("All container registrations: {names}", allMappings);

            try
            {
                // Services come from the local container because the static Container is not
                // assigned until the end of this method.
                Platform platform = await GetCurrentPlatform(container);
                bool chinaIsCurrentCountry = await IsChinaTheCurrentCountry(container);
                var createConfigurationHelper = new CreateConfigurationHelper();
                createConfigurationHelper.AddConfigurationEntityToConfigurationService(container, platform, chinaIsCurrentCountry);
                createConfigurationHelper.SetPlatformInfoToWizardSettings(container, platform);
            }
            catch (AggregateException exception)
            {
                var dpApiException = exception.InnerException as DpApiException;
                if (dpApiException is not null)
                {
                    Logger.LogError(exception, 
                        "Error while getting value from Dp Api. Going to emergency screen. No ticket creation possible.");

                    // Example: a DpApiException with message A wrapping an exception with message
                    // B gives "A Caused by: B".
                    errorResultMessage = string.Join(" Caused by: ", GetInnerExceptions(dpApiException).Select(ex => ex.Message));
                }
                else
                {
                    throw;
                }
            }

            Container = container;
            
            return errorResultMessage;
        }

        /// <summary>
        /// Lazily yields the given exception and then each InnerException in turn until one is
        /// null; a null argument yields nothing.
        /// </summary>
        public IEnumerable<Exception> GetInnerExceptions(Exception ex) 
        {
            while (ex != null)
            {
                yield return ex;
                ex = ex.InnerException!;
            }
        }  

        /// <summary>
        /// Builds a multi-line startup error text with restart and manual-ticket instructions,
        /// ending with the supplied exception messages and a blank line.
        /// </summary>
        private string GetDpApiErrorMessage(string exceptionMessages)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("========== Error on startup. DpApi not available =============");
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("-------------------------------------------------");
            stringBuilder.AppendLine("-- OneClick ticket creation is not available.");
            stringBuilder.AppendLine("-- Please restart the device.");
            stringBuilder.AppendLine("-- If this error persists please create a ticket.");
            stringBuilder.AppendLine("-------------------------------------------------");
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("** Manual ticket creation *");
            stringBuilder.AppendLine("The default web browser will open the following url. Please log in and create an error ticket for this problem.");
            stringBuilder.AppendLine("URL: https://ticketing.example/support/arsys/SingleSignOn");
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("** Error description: **").AppendLine();
            stringBuilder.AppendLine("DpApi v4 error.");
            stringBuilder.AppendLine(exceptionMessages);
            stringBuilder.AppendLine();
            return stringBuilder.ToString();
        }
 
        private async Task<bool> IsChinaTheCurrentCountry(IContainer container)
        {
            var service = container.Resolve<ICountryIsoService>();
            var isChina = await service.IsChinaTheCurrentCountry();
            return isChina;
        }

        private async Task<Platform> GetCurrentPlatform(IContainer container)
        {
            var service = container.Resolve<IPlatformIdService>();
            Platform platform = await service.GetPlatform();
            return platform;
        }

        /// <summary>
        /// Writes the executing assembly's version between two rows of asterisks so each start is
        /// easy to find in the log.
        /// </summary>
        private static void LogStartup()
        {
            string? version = Assembly.GetExecutingAssembly().GetName().Version!.ToString();

            var stringBuilder = new StringBuilder();
            stringBuilder.Append("Support Tool - Ticket Creation App ");
            stringBuilder.Append(version);
            stringBuilder.Append(" starts");

            Logger.LogInformation("******************************************************************************");
            Logger.LogInformation(stringBuilder.ToString());
            Logger.LogInformation("******************************************************************************");
        }

    }
}
