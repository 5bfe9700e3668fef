/*
 * Tells whether a token refresh succeeded or failed; nothing more.
 */
namespace OpenIdConnect.Enums
{
    public enum RefreshTokenResult
    {
        Successful,
        Failed
    }
}
