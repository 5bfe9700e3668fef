namespace OneClick.Application.Navigation.NavigationPageViewModels.Transfer;

/// <summary>
/// The transfer page's progress: nothing sent yet, sending, failed, done.
/// </summary>
public enum SpinnerState
{
    Idle,
    Active,
    Error,
    Success
}
