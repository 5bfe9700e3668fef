/*
 * Reads a support package definition by id for a session.
 */
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator.App.Interfaces;

public interface ISupportPackageReader
{
    SupportPackage Read(PackageId supportPackageId, SessionId sessionId);
}
