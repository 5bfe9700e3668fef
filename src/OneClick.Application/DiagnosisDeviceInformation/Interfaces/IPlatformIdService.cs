using OneClick.Domain.Contexts.DiagnosisDeviceInformation;

namespace OneClick.Application.DiagnosisDeviceInformation.Interfaces;

/// <summary>
/// What the diagnosis platform's local API says about the device; failures are DpApiExceptions.
/// </summary>
public interface IPlatformIdService
{
    Task<Platform> GetPlatform();
}

public interface ICountryIsoService
{
    Task<bool> IsChinaTheCurrentCountry();
}

public interface IHardwareIdService
{
    Task<string?> GetHardwareId();
}
