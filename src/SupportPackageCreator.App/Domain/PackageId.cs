/*
 * Wraps a support package's id string in its own type.
 */
namespace SupportPackageCreator.App.Domain;

public class PackageId
{
    public PackageId(string id)
    {
        Id = id;
    }

    public string Id { get; }
}
