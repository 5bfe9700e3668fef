using CommunityToolkit.Mvvm.ComponentModel;
using MediatR;

namespace OneClick.Application.Navigation.Common;

/// <summary>
/// Base of the app's pages.
/// </summary>
public abstract class NavigationPageViewModel : ObservableObject
{
}

/// <summary>
/// The page shown in the main window; later pages are requested through the mediator.
/// </summary>
public class PageNavigationViewModel(NavigationPageViewModel currentPage, IMediator mediator) : ObservableObject
{
    public NavigationPageViewModel CurrentPage { get; } = currentPage;

    public IMediator Mediator { get; } = mediator;
}
