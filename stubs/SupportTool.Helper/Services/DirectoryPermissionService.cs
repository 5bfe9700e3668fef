// Stand-in for the host's helper library (SupportTool.Helper): folder permissions.
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SupportTool.Helper.Services
{
    public static class DirectoryPermissionService
    {
        /// <summary>
        /// Gives Everyone full control of the folder, inherited by its files and subfolders.
        /// </summary>
        public static void SetFullControlPermissionsToEveryone(string path)
        {
            var directoryInfo = new DirectoryInfo(path);
            var security = directoryInfo.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                PropagationFlags.None, AccessControlType.Allow));
            directoryInfo.SetAccessControl(security);
        }
    }
}
