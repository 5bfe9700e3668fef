namespace SystemInformationProvider;

/// <summary>
/// Information about this device, as the diagnosis platform knows it.
/// </summary>
public interface ISystemInformationProvider
{
    /// <summary>
    /// Null when the platform cannot be asked.
    /// </summary>
    string? HardwareId { get; }
}
