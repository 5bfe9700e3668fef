using OpenIdConnect.Enums;
using OpenIdConnect.Interfaces;

namespace OneClick.Infrastructure.Authentication;

/// <summary>
/// Keeps the refresh token of one environment in the user's application data folder.
/// </summary>
public class RefreshTokenUserSettingsStore(OpenIdConnectEnvironment environment) : IRefreshTokenStore
{
    private readonly string _path = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OneClick", $"RefreshToken.{environment}.txt");

    public string Load() => File.Exists(_path) ? File.ReadAllText(_path) : string.Empty;

    public void Save(string refreshToken)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
        File.WriteAllText(_path, refreshToken);
    }
}
