using OneClick.Domain.Contexts.DiagnosisDeviceInformation;

namespace OneClick.Application.WizardSettings;

/// <summary>
/// How the app's pages behave on this device.
/// </summary>
public interface IWizardSettings
{
    Platform Platform { get; set; }

    bool IsOpenShell { get; }

    bool SoftRecoveryModeActive { get; set; }
}

public class WizardSettings : IWizardSettings
{
    public Platform Platform { get; set; }

    public bool IsOpenShell => Platform == Platform.OpenShell;

    public bool SoftRecoveryModeActive { get; set; }
}
