using System.Globalization;
using SupportPackageCreator.App.Domain;

namespace SupportPackageCreator.Infrastructure.SupportPackage;

/// <summary>
/// An empty limit, size or range attribute leaves that filter off; range is a TimeSpan such as
/// "7.00:00:00", max file size is in bytes.
/// </summary>
public class SupportPackageConverter : ISupportPackageConverter
{
    private readonly IConditionConverter _conditionConverter;
    private readonly ISessionIdInfuser _sessionIdInfuser;

    public SupportPackageConverter(IConditionConverter conditionConverter, ISessionIdInfuser sessionIdInfuser)
    {
        _conditionConverter = conditionConverter;
        _sessionIdInfuser = sessionIdInfuser;
    }

    public App.Domain.SupportPackage FromDto(SessionId sessionId, Legacy.SupportPackage legacySupportPackage)
    {
        var conditions = legacySupportPackage.PreConditions;
        // The user's conditions get the session id in their parameters here, the system's in the
        // condition converter.
        return new App.Domain.SupportPackage(
            conditions.Where(c => c.IsSystemContext).Select(c => _conditionConverter.ToSystemServiceDescriptor(c, sessionId)).ToList(),
            conditions.Where(c => !c.IsSystemContext).Select(c => _conditionConverter.ToUserServiceDescriptor(c))
                .Select(d => new App.Domain.ExecutableDescriptors.UserServiceDescriptor(d.PathToExecutable, _sessionIdInfuser.Infuse(d.ExecutableParameters.Parameters, sessionId), d.OutputRedirectionPath)).ToList(),
            legacySupportPackage.Filesets.Select(ToFileSet).ToList());
    }

    private static FileSet ToFileSet(Legacy.FileSet fileSet) =>
        new(fileSet.IncludeFileSets.Select(ToIncludeFileSet).ToList(), fileSet.Directory, fileSet.DisplayName);

    private static IncludeFileSet ToIncludeFileSet(Legacy.IncludeFileSet includeFileSet) =>
        new(string.IsNullOrEmpty(includeFileSet.Limit) ? null : int.Parse(includeFileSet.Limit, CultureInfo.InvariantCulture),
            string.IsNullOrEmpty(includeFileSet.MaxFileSize) ? null : long.Parse(includeFileSet.MaxFileSize, CultureInfo.InvariantCulture),
            includeFileSet.Pattern,
            string.IsNullOrEmpty(includeFileSet.Range) ? null : TimeSpan.Parse(includeFileSet.Range, CultureInfo.InvariantCulture));
}
