/*
 * Chooses and reads the external configuration for the device. The reader picks one of four paths
 * from the soft recovery flag and the country, parses that JSON file and returns the platform's
 * entry. ConfigurationService keeps the result in one shared instance, from which the transfer
 * page reads the support package id and source label. The file is read again on every call.
 */
using System.Text.Json;
using Autofac;
using OneClick.Application.ServiceConfiguration;
using OneClick.Domain.Contexts.Configuration;
using OneClick.Domain.Contexts.Configuration.SoftRecoveryMode;
using OneClick.Domain.Contexts.DiagnosisDeviceInformation;

namespace OneClick.Infrastructure.Configuration;

public class ZalveTiaConfigurationReaderSettings(
    string externalConfigurationPathForDefaultMode,
    string externalConfigurationPathForSoftRecoveryMode,
    string externalConfigurationPathForDefaultModeInChina,
    string externalConfigurationPathForSoftRecoveryModeInChina) : IZalveTiaConfigurationReaderSettings
{
    public string ExternalConfigurationPathForDefaultMode { get; } = externalConfigurationPathForDefaultMode;
    public string ExternalConfigurationPathForSoftRecoveryMode { get; } = externalConfigurationPathForSoftRecoveryMode;
    public string ExternalConfigurationPathForDefaultModeInChina { get; } = externalConfigurationPathForDefaultModeInChina;
    public string ExternalConfigurationPathForSoftRecoveryModeInChina { get; } = externalConfigurationPathForSoftRecoveryModeInChina;
}

/// <summary>
/// A relative path is taken from the app's folder. The external configuration file is JSON with an entry per platform under "Platforms", e.g.
/// { "Platforms": { "Diagnosis": { "SupportPackageId": "DIAGNOSIS", "SourceApplicationLabel": "Diagnosis" } } }.
/// </summary>
public class ZalveTiaConfigurationReader(IZalveTiaConfigurationReaderSettings settings, SoftRecoverySettings softRecoverySettings) : IZalveTiaConfigurationReader
{
    /// <summary>
    /// Under the default serializer options the JSON key must be Platforms in this case, and the
    /// dictionary's keys are matched as exact, case-sensitive text.
    /// </summary>
    private record ExternalConfiguration(Dictionary<string, ConfigurationEntity> Platforms);

    public ConfigurationEntity Read(Platform platform, bool chinaIsCurrentCountry)
    {
        // The soft recovery flag is the one SoftRecoverySettings held when this reader was built;
        // for example, soft recovery on outside China gives the soft recovery path.
        string path = (softRecoverySettings.SoftRecoveryModeActive, chinaIsCurrentCountry) switch
        {
            (false, false) => settings.ExternalConfigurationPathForDefaultMode,
            (true, false) => settings.ExternalConfigurationPathForSoftRecoveryMode,
            (false, true) => settings.ExternalConfigurationPathForDefaultModeInChina,
            (true, true) => settings.ExternalConfigurationPathForSoftRecoveryModeInChina
        };
        // A relative path is resolved under the app folder, while an absolute one replaces it in
        // Path.Combine. A missing file or invalid JSON throws from here.
        var configuration = JsonSerializer.Deserialize<ExternalConfiguration>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path)));
        // The key is the enum name, so Platform.OpenShell looks up OpenShell; a JSON null or a
        // missing entry throws with the path named.
        return configuration?.Platforms.GetValueOrDefault(platform.ToString())
               ?? throw new InvalidOperationException($"{path} has no configuration for the platform {platform}.");
    }
}

public class ConfigurationService : IConfigurationService
{
    public ConfigurationEntity? ConfigurationEntity { get; private set; }

    public void AddConfigurationEntity(ConfigurationEntity configurationEntity) => ConfigurationEntity = configurationEntity;
}

public static class DependencyInjectionExtension
{
    public static void AddInfrastructureConfiguration(this ContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterType<ZalveTiaConfigurationReader>().As<IZalveTiaConfigurationReader>();
        // Single instance, so the entity added at start is the one every later user of the service
        // sees.
        containerBuilder.RegisterType<ConfigurationService>().As<IConfigurationService>().SingleInstance();
    }

    public static void AddInfrastructureConfigurationForDesignTime(this ContainerBuilder containerBuilder) => containerBuilder.AddInfrastructureConfiguration();

    public static void AddInfrastructureConfigurationForSimulation(this ContainerBuilder containerBuilder) => containerBuilder.AddInfrastructureConfiguration();
}
