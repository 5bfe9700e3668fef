namespace OneClickUI.IoC
{
    /// <summary>
    /// The values the app takes from its environment.
    /// </summary>
    public interface IEnvironmentGetter
    {
        /// <summary>
        /// The port of the diagnosis platform's local API, from the variable DPAPI_PORT.
        /// </summary>
        string GetDpApiPort();
    }
}
