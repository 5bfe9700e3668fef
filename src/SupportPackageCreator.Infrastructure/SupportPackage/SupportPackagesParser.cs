/*
 * Checks the configured package file against its configured schema, then deserialises it into
 * SupportPackages. A file that fails the check raises ValidationFailedException naming both paths,
 * and nothing is deserialised.
 */
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.Crosscutting.Exceptions;
using SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

namespace SupportPackageCreator.Infrastructure.SupportPackage;

/// <summary>
/// Reads the configured supportpackages.xml after checking it against its schema.
/// </summary>
public class SupportPackagesParser : ISupportPackagesParser
{
    private readonly IGeneralSettings _generalSettings;
    private readonly ILoggerFactory _loggerFactory;

    public SupportPackagesParser(IGeneralSettings generalSettings, ILoggerFactory loggerFactory)
    {
        _generalSettings = generalSettings;
        _loggerFactory = loggerFactory;
    }

    public SupportPackages Parse()
    {
        var configuration = _generalSettings.SupportPackagesConfiguration;
        if (!new XmlValidator(_loggerFactory, _generalSettings.SupportPackagesConfigurationSchema).IsValid(configuration))
        {
            throw new ValidationFailedException($"{configuration} does not match its schema {_generalSettings.SupportPackagesConfigurationSchema}.");
        }

        // Deserialisation opens the configured path itself, with a reader that is disposed when
        // Parse returns.
        using var reader = new StreamReader(configuration);
        // The null-forgiving cast only quiets the compiler; a new XmlSerializer is built on every
        // call.
        return (SupportPackages)new XmlSerializer(typeof(SupportPackages)).Deserialize(reader)!;
    }
}
