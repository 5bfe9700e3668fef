/*
 * Code-behind for the transfer error dialog, which positions itself over the main window and is
 * owned by it. It closes when its TransferErrorModalViewModel raises CloseWindowEvent, whatever
 * resolution type the event carries.
 */
using System.Windows;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer.TransferErrorModal;
using OneClickUI.Extensions;

namespace OneClickUI.Dialogs.TransferErrorDialog
{
    public partial class TransferErrorDialogView
    {
        public TransferErrorDialogView()
        {
            InitializeComponent();
            this.PositionWindow();
            Owner = Application.Current.MainWindow;

            // The view model arrives through DataContext after construction, so the close
            // subscription is made on each DataContext change.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is TransferErrorModalViewModel viewModel)
            {
                viewModel.CloseWindowEvent += TransferErrorModalViewModelOnCloseWindowEvent;
            }
        }

        private void TransferErrorModalViewModelOnCloseWindowEvent(object sender, TransferErrorResolutionType transferErrorResolutionType)
        {
            Close();
        }
    }
}
