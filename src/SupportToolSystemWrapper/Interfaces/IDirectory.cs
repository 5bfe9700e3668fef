using System.Collections.Generic;
using System.IO;

namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Wraps System.IO.Directory.
    /// </summary>
    public interface IDirectory
    {
        bool Exists(string path);
        /// <summary>
        /// Returns the real DirectoryInfo, so this member still ties callers to System.IO.
        /// </summary>
        DirectoryInfo CreateDirectory(string path);
        IEnumerable<string> EnumerateFiles(string path, string searchPattern);
        string[] GetDirectories(string path, string searchPattern, SearchOption searchOption);
    }
}
