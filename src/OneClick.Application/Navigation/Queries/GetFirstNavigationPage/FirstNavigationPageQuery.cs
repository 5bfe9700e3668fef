/*
 * Answers the start query by renewing the user's tokens through the shared OpenID Connect service,
 * and only then returns a transfer page from the factory delegate.
 */
using MediatR;
using OneClick.Application.Authentication.Interfaces;
using OneClick.Application.Common.Exceptions;
using OneClick.Application.Navigation.Common;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer;
using OpenIdConnect.Enums;

namespace OneClick.Application.Navigation.Queries.GetFirstNavigationPage;

/// <summary>
/// The page the app opens with: the transfer (submit) page, once the user's sign-in is renewed.
/// </summary>
public record FirstNavigationPageQuery : IRequest<NavigationPageViewModel>;

public class FirstNavigationPageQueryHandler(IOpenIdConnectServiceFactory openIdConnectServiceFactory, Func<TransferPageViewModel> transferPage)
    : IRequestHandler<FirstNavigationPageQuery, NavigationPageViewModel>
{
    public async Task<NavigationPageViewModel> Handle(FirstNavigationPageQuery request, CancellationToken cancellationToken)
    {
        // Instance is set only by the factory's Initialize, which must have run before this query.
        var refreshTokenResult = await openIdConnectServiceFactory.Instance!.RefreshTokens();
        if (refreshTokenResult != RefreshTokenResult.Successful)
        {
            // The message is the result's enum name; no page is created on failure.
            throw new LoginFailedException(refreshTokenResult.ToString());
        }

        return transferPage();
    }
}
