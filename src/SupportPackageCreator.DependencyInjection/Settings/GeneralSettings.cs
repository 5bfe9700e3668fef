/*
 * Holds the general settings as an IGeneralSettings value. The constructor copies each argument
 * into a get-only property, so the values cannot change once the object is built.
 */
using SupportPackageCreator.App.Interfaces;

namespace SupportPackageCreator.DependencyInjection.Settings;

public class GeneralSettings : IGeneralSettings
{
    /// <summary>
    /// No argument is checked, so null strings or a zero or negative timeout are stored as given.
    /// </summary>
    public GeneralSettings(string supportPackagesConfiguration, string supportPackagesConfigurationSchema, string deviceInfoFilePath, int defaultTimeoutInMinutes, string baseAddress)
    {
        SupportPackagesConfiguration = supportPackagesConfiguration;
        SupportPackagesConfigurationSchema = supportPackagesConfigurationSchema;
        DeviceInfoFilePath = deviceInfoFilePath;
        DefaultTimeoutInMinutes = defaultTimeoutInMinutes;
        BaseAddress = baseAddress;
    }

    public string BaseAddress { get; }
    public int DefaultTimeoutInMinutes { get; }
    public string DeviceInfoFilePath { get; }
    public string SupportPackagesConfiguration { get; }
    public string SupportPackagesConfigurationSchema { get; }
}
