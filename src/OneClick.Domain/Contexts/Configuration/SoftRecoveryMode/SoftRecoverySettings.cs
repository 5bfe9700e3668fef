namespace OneClick.Domain.Contexts.Configuration.SoftRecoveryMode;

/// <summary>
/// Whether the app runs in soft recovery mode, as its settings say.
/// </summary>
public class SoftRecoverySettings(bool softRecoveryModeActive)
{
    public bool SoftRecoveryModeActive { get; } = softRecoveryModeActive;
}

public class SoftRecoverySettingsFactory
{
    public SoftRecoverySettings Create(bool softRecoveryModeActive) => new(softRecoveryModeActive);
}
