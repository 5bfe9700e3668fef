/*
 * Builds the runner that creates support packages.
 */
namespace SupportPackageCreator.App.Interfaces;

public interface IFactory
{
    ISupportPackageCreationRunner Build();
}
