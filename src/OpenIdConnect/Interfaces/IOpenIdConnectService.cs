using OpenIdConnect.Enums;

namespace OpenIdConnect.Interfaces
{
    /// <summary>
    /// The user's sign-in: renews the tokens and gives HTTP clients that send the access token.
    /// </summary>
    public interface IOpenIdConnectService
    {
        Task<RefreshTokenResult> RefreshTokens();

        Task<HttpClient> GetAuthenticatedHttpClient(HttpClientHandler handler);
    }
}
