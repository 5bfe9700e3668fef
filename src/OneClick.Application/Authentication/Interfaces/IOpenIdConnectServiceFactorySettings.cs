using OpenIdConnect.Interfaces;

namespace OneClick.Application.Authentication.Interfaces;

/// <summary>
/// Where and as which client the user signs in.
/// </summary>
public interface IOpenIdConnectServiceFactorySettings
{
    string BaseUrl { get; }
    string ClientId { get; }
    int AccessTokenDefaultExpirationInSeconds { get; }
    string AuthorizationEndpointPath { get; }
    string LogoutEndpointPath { get; }
    string RevokeTokenEndpointPath { get; }
    string TokenEndpointPath { get; }
    string UserInfoEndpointPath { get; }
    IRefreshTokenStore RefreshTokenStore { get; }
}

