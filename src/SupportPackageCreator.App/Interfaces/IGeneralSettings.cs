/*
 * General settings: service base address, default timeout in minutes, device info path, package
 * configuration and its schema.
 */
namespace SupportPackageCreator.App.Interfaces;

public interface IGeneralSettings
{
    string BaseAddress { get; }

    int DefaultTimeoutInMinutes { get; }

    string DeviceInfoFilePath { get; }

    string SupportPackagesConfiguration { get; }

    string SupportPackagesConfigurationSchema { get; }
}
