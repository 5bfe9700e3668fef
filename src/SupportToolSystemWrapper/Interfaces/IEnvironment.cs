namespace SupportToolSystemWrapper.Interfaces
{
    public interface IEnvironment
    {
        /// <summary>
        /// Behind an interface so tests can supply their own argument array.
        /// </summary>
        string[] GetCommandLineArgs();
    }
}
