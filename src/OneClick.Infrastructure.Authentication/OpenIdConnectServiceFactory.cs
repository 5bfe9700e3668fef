using OneClick.Application.Authentication.Interfaces;
using OpenIdConnect;
using OpenIdConnect.Interfaces;

namespace OneClick.Infrastructure.Authentication;

/// <summary>
/// Creates the user's sign-in once, from the settings of the environment in use.
/// </summary>
public class OpenIdConnectServiceFactory(IOpenIdConnectServiceFactorySettings settings) : IOpenIdConnectServiceFactory
{
    public IOpenIdConnectService? Instance { get; private set; }

    public Task Initialize()
    {
        Instance ??= new OpenIdConnectService(settings.BaseUrl, settings.ClientId, settings.AccessTokenDefaultExpirationInSeconds, settings.RefreshTokenStore);
        return Task.CompletedTask;
    }
}
