/*
 * Declares producing executable parameters from a placeholder path and a session id.
 */
using SupportPackageCreator.App.Domain.ExecutableDescriptors;
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator.Infrastructure.SupportPackage;
public interface ISessionIdInfuser
{
    ExecutableParameters Infuse(string pathWithPlaceholder, SessionId sessionId);
}
