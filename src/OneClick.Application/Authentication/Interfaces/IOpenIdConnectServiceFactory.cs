using OpenIdConnect.Interfaces;

namespace OneClick.Application.Authentication.Interfaces;

/// <summary>
/// Holds the user's sign-in; Instance is null until Initialize has run.
/// </summary>
public interface IOpenIdConnectServiceFactory
{
    IOpenIdConnectService? Instance { get; }

    Task Initialize();
}
