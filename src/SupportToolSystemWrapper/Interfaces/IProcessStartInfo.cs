namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Read-only view; the settings are fixed in the wrapped ProcessStartInfo.
    /// </summary>
    public interface IProcessStartInfo
    {
        string FileName { get; }
        string WorkingDirectory { get; }
        string Arguments { get; }
    }
}
