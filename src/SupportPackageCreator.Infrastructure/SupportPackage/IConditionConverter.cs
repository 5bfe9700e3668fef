/*
 * Declares converting a legacy Condition into a system service descriptor, which also needs the
 * session id, or into a user service descriptor.
 */
using SupportPackageCreator.App.Domain.ExecutableDescriptors;
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

namespace SupportPackageCreator.Infrastructure.SupportPackage;

public interface IConditionConverter
{
    SystemServiceDescriptor ToSystemServiceDescriptor(Condition condition, SessionId sessionId);
    UserServiceDescriptor ToUserServiceDescriptor(Condition condition);
}
