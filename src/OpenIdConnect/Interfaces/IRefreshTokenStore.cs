namespace OpenIdConnect.Interfaces
{
    /// <summary>
    /// Keeps the refresh token between runs of the program that signs in.
    /// </summary>
    public interface IRefreshTokenStore
    {
        string Load();

        void Save(string refreshToken);
    }
}
