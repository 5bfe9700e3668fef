/*
 * Contract for turning parsed arguments into properties for a package run.
 */
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator;

public interface IArgumentsConverter
{
    ArgumentProperties Convert(Arguments arguments);
}
