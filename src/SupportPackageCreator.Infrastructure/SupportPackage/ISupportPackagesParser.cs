/*
 * Declares parsing the legacy support packages root, taking no arguments.
 */
namespace SupportPackageCreator.Infrastructure.SupportPackage;

public interface ISupportPackagesParser
{
    Legacy.SupportPackages Parse();
}
