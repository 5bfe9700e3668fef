/*
 * Turns a parsed precondition into a descriptor for running it. The system variant replaces the
 * session id placeholder in the parameters and carries the session id; the user variant keeps the
 * parameters exactly as written.
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Domain.ExecutableDescriptors;
using SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

namespace SupportPackageCreator.Infrastructure.SupportPackage;

public class ConditionConverter : IConditionConverter
{
    private readonly ISessionIdInfuser _sessionIdInfuser;

    public ConditionConverter(ISessionIdInfuser sessionIdInfuser)
    {
        _sessionIdInfuser = sessionIdInfuser;
    }

    public SystemServiceDescriptor ToSystemServiceDescriptor(Condition condition, SessionId sessionId) =>
        new(new PathToExecutable(condition.Executable), _sessionIdInfuser.Infuse(condition.Parameters, sessionId), sessionId, condition.Output);

    /// <summary>
    /// SupportPackageConverter fills in the session id for these afterwards.
    /// </summary>
    public UserServiceDescriptor ToUserServiceDescriptor(Condition condition) =>
        new(new PathToExecutable(condition.Executable), new ExecutableParameters(condition.Parameters), condition.Output);
}
