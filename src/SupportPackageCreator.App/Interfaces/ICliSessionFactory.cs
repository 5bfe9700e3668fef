/*
 * Builds a CliSession from parsed arguments and the general settings.
 */
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator.App.Interfaces;

public interface ICliSessionFactory
{
    CliSession Create(ArgumentProperties argumentProperties,
        IGeneralSettings applicationProperties);
}
