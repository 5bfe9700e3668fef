/*
 * Defines the exception thrown when a configuration section binds to nothing; its message names
 * both the section and the configuration file path.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.Crosscutting.Exceptions;

[ExcludeFromCodeCoverage]
[Serializable]
public class ConfigurationSectionNotFoundException : Exception
{
    public ConfigurationSectionNotFoundException(
        string configFilePath,
        string sectionName) : base(
        $"Configuration section {sectionName} not found in configuration file {configFilePath}.")
    {
    }
}
