using OneClick.Application.Navigation.NavigationPageViewModels.Transfer.TransferErrorModal;

namespace OneClick.Application;

/// <summary>
/// Runs what the pages show on the UI thread.
/// </summary>
public interface IUiThreadDispatcherService
{
    void ShowTransferErrorDialog(TransferErrorModalViewModel viewModel);
}
