/*
 * Carries the values the sign-in service is created from, all fixed at construction.
 */
using OneClick.Application.Authentication.Interfaces;
using OpenIdConnect.Interfaces;

namespace OneClick.Infrastructure.Authentication;

public class OpenIdConnectServiceFactorySettings(
    string baseUrl,
    string clientId,
    int accessTokenDefaultExpirationInSeconds,
    string authorizationEndpointPath,
    string logoutEndpointPath,
    string revokeTokenEndpointPath,
    string tokenEndpointPath,
    string userInfoEndpointPath,
    IRefreshTokenStore refreshTokenStore) : IOpenIdConnectServiceFactorySettings
{
    public string BaseUrl { get; } = baseUrl;
    public string ClientId { get; } = clientId;
    /// <summary>
    /// OpenIdConnectServiceFactory passes this value unchanged, in seconds as named, to
    /// OpenIdConnectService.
    /// </summary>
    public int AccessTokenDefaultExpirationInSeconds { get; } = accessTokenDefaultExpirationInSeconds;
    public string AuthorizationEndpointPath { get; } = authorizationEndpointPath;
    public string LogoutEndpointPath { get; } = logoutEndpointPath;
    public string RevokeTokenEndpointPath { get; } = revokeTokenEndpointPath;
    public string TokenEndpointPath { get; } = tokenEndpointPath;
    public string UserInfoEndpointPath { get; } = userInfoEndpointPath;
    /// <summary>
    /// Where refresh tokens are loaded and saved; RefreshTokenUserSettingsStore keeps one text file
    /// per environment under the user's application data folder.
    /// </summary>
    public IRefreshTokenStore RefreshTokenStore { get; } = refreshTokenStore;
}
