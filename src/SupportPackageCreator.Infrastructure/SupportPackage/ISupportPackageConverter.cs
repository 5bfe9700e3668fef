/*
 * Declares building a domain support package from a legacy XML-model package and a session id.
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

namespace SupportPackageCreator.Infrastructure.SupportPackage;

public interface ISupportPackageConverter
{
    App.Domain.SupportPackage FromDto(SessionId sessionId, Legacy.SupportPackage legacySupportPackage);
}
