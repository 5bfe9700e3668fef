/*
 * Loads a JSON configuration file once at construction and binds named sections to typed settings
 * objects, turning a section that binds to null into ConfigurationSectionNotFoundException.
 */
using Microsoft.Extensions.Configuration;
using SupportPackageCreator.Crosscutting.Exceptions;

namespace SupportPackageCreator.Crosscutting.Settings;

public class AppSettingsReader
{
    private readonly string _configFilePath;
    public IConfigurationRoot Configuration { get; }


    public AppSettingsReader(string configFilePath)
    {
        _configFilePath = configFilePath;
        // AddJsonFile is not marked optional here, so a missing file makes the constructor throw.
        Configuration = new ConfigurationBuilder()
            .AddJsonFile(configFilePath)
            .Build();
    }

    public T? GetApplicationSettingsFromConfigFile<T>(string section = "Settings")
    {
        // GetRequiredSection throws InvalidOperationException for an absent section, so the null
        // check below only catches sections that exist but bind to null.
        var settings = Configuration
            .GetRequiredSection(section)
            .Get<T>();

        if (settings is null)
        {
            throw new ConfigurationSectionNotFoundException(_configFilePath, section);
        }

        return settings;
    }
}
