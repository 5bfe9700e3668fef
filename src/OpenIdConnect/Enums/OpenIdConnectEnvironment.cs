namespace OpenIdConnect.Enums
{
    /// <summary>
    /// The sign-in service's environment: integration or production.
    /// </summary>
    public enum OpenIdConnectEnvironment
    {
        Int,
        Prod
    }
}
