namespace OneClick.Domain.Contexts.DiagnosisDeviceInformation;

/// <summary>
/// The diagnosis platform variant the device runs, as the platform's local API names it.
/// </summary>
public enum Platform
{
    Diagnosis,
    OpenShell
}
