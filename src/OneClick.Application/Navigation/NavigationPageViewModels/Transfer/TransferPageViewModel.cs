/*
 * Runs one submission from a single command. Submit reads the configuration entity and the shared
 * ticket data, builds the package metadata, hands the support package over, has the backend
 * prepare the ticket and opens its address. SpinnerState moves from Active to Success or Error.
 * Two earlier steps must have run on the same shared objects: a configuration entity added to
 * IConfigurationService and an attachment link set on TicketData.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using OneClick.Application.Attachment.Interfaces;
using OneClick.Application.Navigation.Common;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer.TransferErrorModal;
using OneClick.Application.ServiceConfiguration;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.Application.ZalveTia.Submission;
using OneClick.CrossCutting;
using SupportPackagesShared.DataTypes;

namespace OneClick.Application.Navigation.NavigationPageViewModels.Transfer;

/// <summary>
/// The submit page: sends the support package and prepares the ticket, then opens it in the
/// browser.
/// </summary>
public class TransferPageViewModel : NavigationPageViewModel
{
    private static readonly ILogger Logger = LoggerProvider.GetLogger(typeof(TransferPageViewModel));
    private readonly IConfigurationService _configurationService;
    private readonly ISubmitPreparedTicketService _submitPreparedTicketService;
    private readonly ISupportPackageService _supportPackageService;
    private readonly Domain.Contexts.TicketData.TicketData _ticketData;
    private readonly IUiThreadDispatcherService _uiThreadDispatcherService;
    private readonly IZalveTiaClient _zalveTiaClient;
    /// <summary>
    /// Starts Idle; only Submit changes it, first to Active and then to Success or Error.
    /// </summary>
    private SpinnerState _spinnerState = SpinnerState.Idle;
    private string? _ticketUrl;

    public TransferPageViewModel(
        ISupportPackageService supportPackageService,
        IZalveTiaClient zalveTiaClient,
        ISubmitPreparedTicketService submitPreparedTicketService,
        IUiThreadDispatcherService uiThreadDispatcherService,
        IConfigurationService configurationService,
        Domain.Contexts.TicketData.TicketData ticketData)
    {
        _supportPackageService = supportPackageService;
        _zalveTiaClient = zalveTiaClient;
        _submitPreparedTicketService = submitPreparedTicketService;
        _uiThreadDispatcherService = uiThreadDispatcherService;
        _configurationService = configurationService;
        _ticketData = ticketData;
        // Every run, including a retry from the error dialog, goes through this command and so
        // through Submit.
        SubmitCommand = new AsyncRelayCommand(Submit);
    }

    public IAsyncRelayCommand SubmitCommand { get; }

    public SpinnerState SpinnerState
    {
        get => _spinnerState;
        private set => SetProperty(ref _spinnerState, value);
    }

    public string? TicketUrl
    {
        get => _ticketUrl;
        // Stays null until a ticket was prepared; it is set only after the browser was asked to
        // open the address.
        private set => SetProperty(ref _ticketUrl, value);
    }

    public TransferErrorModalViewModel? TransferErrorModalViewModel { get; private set; }

    /// <summary>
    /// The package goes first, under the attachment link's deeplink id, so the ticket's link
    /// points at it. Any failure ends in the error dialog, from which the user may retry.
    /// </summary>
    private async Task Submit()
    {
        SpinnerState = SpinnerState.Active;
        try
        {
            // Both lookups throw inside the try, so a missing configuration or attachment link
            // ends in the error dialog instead of escaping the command.
            var configuration = _configurationService.ConfigurationEntity
                                ?? throw new InvalidOperationException("No configuration is known for this device.");
            var attachmentLink = _ticketData.AttachmentLink
                                 ?? throw new InvalidOperationException("The ticket has no attachment link.");
            // A missing hardware id, vehicle id or error code becomes an empty string; the
            // round-trip timestamp format marks these UTC values with a trailing Z.
            var meta = new Meta(1, new Payload(
                attachmentLink.DeeplinkId,
                "OneClick",
                configuration.SourceApplicationLabel,
                _ticketData.DiagnosisDeviceData?.HardwareId ?? string.Empty,
                _ticketData.VehicleData?.VehicleId ?? string.Empty,
                DateTime.UtcNow.ToString("O"),
                new Dictionary<string, string>
                {
                    ["supportPackageId"] = configuration.SupportPackageId,
                    ["errorCode"] = _ticketData.Incident?.ErrorCode ?? string.Empty
                }));
            // The package is handed over before the ticket is prepared; if this throws, no ticket
            // is prepared or opened.
            await _supportPackageService.CreateAndHandOver(configuration.SupportPackageId, _ticketData.VehicleData?.VehicleId, meta);

            // Prepares the ticket from the whole shared ticket data, whose attachment link carries
            // the id the package was just handed over under.
            var ticketUrl = await _zalveTiaClient.PrepareTicketAsync(_ticketData);
            _submitPreparedTicketService.Submit(ticketUrl);
            TicketUrl = ticketUrl.Url;
            SpinnerState = SpinnerState.Success;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "The transfer failed.");
            SpinnerState = SpinnerState.Error;
            var errorModal = new TransferErrorModalViewModel(e.Message);
            // Only Retry acts and reruns the command, so a second failure builds a fresh dialog
            // with its own handler; Cancel leaves the state at Error.
            errorModal.CloseWindowEvent += async (sender, resolution) =>
            {
                if (resolution == TransferErrorResolutionType.Retry)
                {
                    await SubmitCommand.ExecuteAsync(null);
                }
            };
            TransferErrorModalViewModel = errorModal;
            _uiThreadDispatcherService.ShowTransferErrorDialog(errorModal);
        }
    }
}
