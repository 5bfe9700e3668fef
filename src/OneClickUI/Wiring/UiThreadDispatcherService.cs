/*
 * Shows the transfer error dialog on the WPF UI thread, bound to the given view model, whatever
 * thread the caller is on.
 */
using System.Windows;
using OneClick.Application;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer.TransferErrorModal;
using OneClickUI.Dialogs.TransferErrorDialog;

namespace OneClickUI.Wiring
{
    public class UiThreadDispatcherService : IUiThreadDispatcherService
    {
        public void ShowTransferErrorDialog(TransferErrorModalViewModel viewModel)
        {
            // Invoke waits and ShowDialog is modal, so the caller stays blocked until the dialog
            // closes.
            System.Windows.Application.Current.Dispatcher.Invoke(() => new TransferErrorDialogView { DataContext = viewModel }.ShowDialog());
        }
    }
}
