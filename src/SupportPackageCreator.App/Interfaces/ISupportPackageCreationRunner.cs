/*
 * Runs one support package creation from arguments and settings.
 */
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator.App.Interfaces;

public interface ISupportPackageCreationRunner
{
    Task Run(ArgumentProperties argumentProperties, IGeneralSettings applicationProperties);
}
