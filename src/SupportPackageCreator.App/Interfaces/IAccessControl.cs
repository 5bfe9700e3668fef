/*
 * Grants access to the file at the given full path.
 */
namespace SupportPackageCreator.App.Interfaces;

public interface IAccessControl
{
    void GrantAccess(string fullPath);
}
