/*
 * Grants every user full control over a directory by adding an allow rule for the world SID to its
 * access control list and writing the list back. Any failure is logged as a warning and not
 * rethrown.
 */
using Microsoft.Extensions.Logging;
using SupportPackageCreator.App.Interfaces;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SupportPackageCreator.Infrastructure.FileSystem;

public class AccessControl : IAccessControl
{
    private readonly ILogger<AccessControl> _logger;

    public AccessControl(ILoggerFactory loggerFactory) => _logger = loggerFactory.CreateLogger<AccessControl>();

    public void GrantAccess(string fullPath)
    {
        try
        {
            var dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // Object and container inherit flags pass the rule on to files and subfolders;
            // NoPropagateInherit limits that to the directory's immediate children.
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
        }
        catch (Exception e)
        {
            _logger.LogWarning($"Could not grant full access for given file path '{fullPath}'.", e);
        }
    }
}
