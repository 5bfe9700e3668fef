using OneClick.Domain.Contexts.Configuration;
using OneClick.Domain.Contexts.DiagnosisDeviceInformation;

namespace OneClick.Application.ServiceConfiguration;

/// <summary>
/// Holds the configuration entity chosen at start for the device's platform and country.
/// </summary>
public interface IConfigurationService
{
    ConfigurationEntity? ConfigurationEntity { get; }

    void AddConfigurationEntity(ConfigurationEntity configurationEntity);
}

/// <summary>
/// Reads the external configuration file that fits the mode (default or soft recovery) and the
/// country.
/// </summary>
public interface IZalveTiaConfigurationReader
{
    ConfigurationEntity Read(Platform platform, bool chinaIsCurrentCountry);
}

public interface IZalveTiaConfigurationReaderSettings
{
    string ExternalConfigurationPathForDefaultMode { get; }
    string ExternalConfigurationPathForSoftRecoveryMode { get; }
    string ExternalConfigurationPathForDefaultModeInChina { get; }
    string ExternalConfigurationPathForSoftRecoveryModeInChina { get; }
}
