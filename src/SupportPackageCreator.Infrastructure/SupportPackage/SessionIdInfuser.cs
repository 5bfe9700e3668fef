/*
 * Replaces every exact, case-sensitive %sessionid% with the session id: "-s %sessionid%" with id
 * 42 gives "-s 42".
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Domain.ExecutableDescriptors;

namespace SupportPackageCreator.Infrastructure.SupportPackage;

public class SessionIdInfuser : ISessionIdInfuser
{
    public const string SessionIdPlaceholder = "%sessionid%";

    public ExecutableParameters Infuse(string pathWithPlaceholder, SessionId sessionId) =>
        new(pathWithPlaceholder.Replace(SessionIdPlaceholder, sessionId.Id));
}
