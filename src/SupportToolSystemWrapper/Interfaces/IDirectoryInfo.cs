using System.IO;

namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Wraps System.IO.DirectoryInfo.
    /// </summary>
    public interface IDirectoryInfo
    {
        /// <summary>
        /// Returns wrapped file infos, so callers can be tested without real files.
        /// </summary>
        IFileInfo[] GetFiles(string searchPattern, SearchOption searchOption);
    }
}
