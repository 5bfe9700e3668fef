// Stand-in for the user's sign-in through the OpenID Connect service, a sign-in service that is not
// rebuilt here. It signs in no one: it hands out access tokens of its own, renews them on request
// (keeping the refresh token in the app's store) and sends the current one as bearer token.
using System.Net.Http.Headers;
using OpenIdConnect.Enums;
using OpenIdConnect.Interfaces;

namespace OpenIdConnect;

public class OpenIdConnectService : IOpenIdConnectService
{
    private readonly IRefreshTokenStore _refreshTokenStore;
    private string _accessToken;

    public OpenIdConnectService(string baseUrl, string clientId, int accessTokenDefaultExpirationInSeconds, IRefreshTokenStore refreshTokenStore)
    {
        _refreshTokenStore = refreshTokenStore;
        _accessToken = NewToken(clientId);
    }

    private static string NewToken(string clientId) => $"{clientId}.{Guid.NewGuid():N}";

    public Task<RefreshTokenResult> RefreshTokens()
    {
        _accessToken = NewToken("access");
        _refreshTokenStore.Save(NewToken("refresh"));
        return Task.FromResult(RefreshTokenResult.Successful);
    }

    public Task<HttpClient> GetAuthenticatedHttpClient(HttpClientHandler handler)
    {
        var client = new HttpClient(handler);
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
        return Task.FromResult(client);
    }
}
