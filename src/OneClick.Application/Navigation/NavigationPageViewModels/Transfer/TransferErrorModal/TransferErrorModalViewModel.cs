using CommunityToolkit.Mvvm.Input;

namespace OneClick.Application.Navigation.NavigationPageViewModels.Transfer.TransferErrorModal;

public enum TransferErrorResolutionType
{
    Retry,
    Cancel
}

/// <summary>
/// The dialog shown when the transfer failed: the cause, and the user's choice to retry or not.
/// </summary>
public class TransferErrorModalViewModel
{
    public TransferErrorModalViewModel(string errorMessage)
    {
        ErrorMessage = errorMessage;
        RetryCommand = new RelayCommand(() => CloseWindowEvent?.Invoke(this, TransferErrorResolutionType.Retry));
        CancelCommand = new RelayCommand(() => CloseWindowEvent?.Invoke(this, TransferErrorResolutionType.Cancel));
    }

    public event EventHandler<TransferErrorResolutionType>? CloseWindowEvent;

    public string ErrorMessage { get; }

    public RelayCommand RetryCommand { get; }

    public RelayCommand CancelCommand { get; }
}
