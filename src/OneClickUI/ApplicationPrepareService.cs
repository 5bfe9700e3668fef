/*
 * Prepares application state after startup by sending a fixed sequence of MediatR requests: soft
 * recovery activation when configured, then component, category and error-code parameters from the
 * command line, then attachment link generation, then device information after the OpenID Connect
 * factory is initialized, and finally the first navigation page query. Outcomes are exposed as
 * properties that MainViewModel reads once Prepare completes. Prepare does not let exceptions from
 * these steps escape and records a user-facing message instead, while LoadNavigation converts its
 * own failures into messages.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MediatR;
using OneClick.Application.Authentication.Interfaces;
using OneClick.Application.Common.Exceptions;
using OneClick.Application.Common.Parameter;
using OneClick.Application.DiagnosisDeviceInformation.Commands.LoadDeviceInformation;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;
using OneClick.Application.Navigation.Common;
using OneClick.Application.Navigation.Queries.GetFirstNavigationPage;
using OneClick.Application.TicketData.Commands.HandleArguments;
using OneClick.CrossCutting;
using OneClick.Domain.Contexts.Configuration.SoftRecoveryMode;
using OneClickUI.Properties;
using OneClick.Application.WizardSettings.Commands.SoftRecoveryMode;
using SupportToolSystemWrapper.Interfaces;
using SupportPackageCreator;

namespace OneClickUI
{
    public class ApplicationPrepareService
    {
        private readonly IEnvironment _environmentInstance;

        /// <summary>
        /// Argument names looked up in the parsed command line for category id, component id and
        /// error code.
        /// </summary>
        private const string BifCategoryIdParameter = "catid";
        private const string BifComponentIdParameter = "cid";
        private const string BifErrorCodeParameter = "ec";
        
        private readonly IMediator _mediator;
        private readonly INetworkInformationService _networkInformationService;
        private readonly SoftRecoverySettings _softRecoverySettings;
        private readonly IOpenIdConnectServiceFactory _openIdConnectServiceFactory;
        private static readonly ILogger Logger = LoggerProvider.GetLogger(MethodBase.GetCurrentMethod()!.DeclaringType!);

        public ApplicationPrepareService(
            IMediator mediator,
            IEnvironment environmentInstance,
            INetworkInformationService networkInformationService,
            SoftRecoverySettings softRecoverySettings,
            IOpenIdConnectServiceFactory openIdConnectServiceFactory)
        {
            _mediator = mediator;
            _environmentInstance = environmentInstance;
            _networkInformationService = networkInformationService;
            _softRecoverySettings = softRecoverySettings;
            _openIdConnectServiceFactory = openIdConnectServiceFactory;
        }

        /// <summary>
        /// Read from the network service each time it is accessed, not captured when preparation
        /// ran.
        /// </summary>
        public bool DeviceIsOffline => !_networkInformationService.IsSystemOnline;

        public bool DpApiV4NotReachable { get; }

        /// <summary>
        /// Set only through ShowErrorMessageBox from LoadNavigation or by the catch in Prepare;
        /// MainViewModel shows it in a dialog when it is non-empty.
        /// </summary>
        public string? ErrorMessageToDisplay { get; private set; }

        /// <summary>
        /// Stays null when the first-page query fails.
        /// </summary>
        public PageNavigationViewModel? FirstPageNavigationViewModel { get; private set; }

        public async Task Prepare()
        {
            try
            {
                // The steps run in this order, and an exception in any of them skips all later
                // ones, so a failed argument parse, for example, leaves device information and
                // navigation unloaded.
                await InitializeSoftRecoveryMode();
                
                await InitializeArguments();
            
                await InitializeAttachmentLink();

                await _openIdConnectServiceFactory.Initialize();
                
                await LoadDeviceInformation();
                await LoadNavigation();
            }
            catch (Exception e)
            {
                // Keeps a message that was already recorded instead of replacing it with the
                // generic text.
                if (string.IsNullOrEmpty(ErrorMessageToDisplay))
                {
                    Logger.LogError(e, "Could not prepare application! Will show unknown error to user.");
                    ErrorMessageToDisplay = $"Unknown error: {e.Message}";
                }
            }
        }

        private async Task InitializeArguments()
        {
            var solver = new ArgumentSolver();
            Arguments commandLineArguments = solver.Solve(_environmentInstance.GetCommandLineArgs());

            Logger.LogInformation($"Application was called with the following arguments: {solver.RawArguments}");

            // Arguments may contain info about component id and category id (aka component category, for
            // historical reasons etc.)
            string? commandLineCatid = commandLineArguments.Get(BifCategoryIdParameter, (string?)null);
            string? commandLineCid   = commandLineArguments.Get(BifComponentIdParameter, (string?)null);
            
            await _mediator.Send(new ComponentParameterCommand(commandLineCid, commandLineCatid));

            // Parse error code
            string? errorCode = commandLineArguments.GetArgumentOrNull(BifErrorCodeParameter);
            await _mediator.Send(new ErrorCodeParameterCommand(errorCode));
        }

        private async Task InitializeAttachmentLink()
        {
            await _mediator.Send(new GenerateAttachmentLinkCommand());
        }

        private async Task InitializeSoftRecoveryMode()
        {
            if (_softRecoverySettings.SoftRecoveryModeActive)
            {
                await _mediator.Send(new SetSoftRecoveryModeActiveCommand());
            }
        }

        private async Task LoadDeviceInformation()
        {
            await _mediator.Send(new LoadDeviceInformationCommand());
        }

        private async Task LoadNavigation()
        {
            // Failures here are caught and turned into a recorded message rather than propagated,
            // so Prepare's own catch does not see them.
            try
            {
                var pageViewModel = await _mediator.Send(new FirstNavigationPageQuery());
                FirstPageNavigationViewModel = new PageNavigationViewModel(pageViewModel, _mediator);
            }
            catch (LoginFailedException ex)
            {
                Logger.LogError("RefreshTokenResult is unexpected!");
                Logger.LogInformation("Show message box 'RefreshTokenFailedUnknownError'.");
                // The user sees the resource text followed on a new line by the exception message,
                // for example "Case: 'X'" for a message X.
                ShowErrorMessageBox($"{Resources.RefreshTokenFailedUnknownError} {Environment.NewLine}Case: '{ex.Message}'");
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Could not load navigation");
                Logger.LogError(e, "GetAuthenticatedUser failed with unexpected exception!");
        
                // Collects HTTP or web exception messages for the log only; in this branch the
                // user always gets the connectivity text below, whatever the exception type.
                var stringBuilder = new StringBuilder();
                try
                {
                    if (e is HttpRequestException httpRequestException)
                    {
                        stringBuilder.AppendLine();
                        stringBuilder.Append(httpRequestException.Message);
                        // Example: an HttpRequestException "A" wrapping "B" yields a line break,
                        // A, a line break, B.
                        if (httpRequestException.InnerException != null)
                        {
                            stringBuilder.AppendLine();
                            stringBuilder.Append(httpRequestException.InnerException.Message);
                        }
                    }
                    
                    if (e is WebException webException)
                    {
                        stringBuilder.AppendLine();
                        stringBuilder.Append(webException.Message);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Could not get detailed exception information.");
                    stringBuilder.AppendLine();
                    stringBuilder.Append(e.Message);
                }
        
                Logger.LogError("Error messages: {}", stringBuilder);
        
                Logger.LogInformation("Show message box 'RefreshTokenFailedDueToConnectivityIssue'.");
                ShowErrorMessageBox(Resources.RefreshTokenFailedDueToConnectivityIssue);
            }
        }

        /// <summary>
        /// Only records the message; the dialog itself is shown later by
        /// MainViewModel.ApplicationPreparationFinished.
        /// </summary>
        private void ShowErrorMessageBox(string errorMessage)
        {
            ErrorMessageToDisplay = errorMessage;
        }
    }
}
