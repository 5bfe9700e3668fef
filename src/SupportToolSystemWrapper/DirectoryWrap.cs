using System.Collections.Generic;
using System.IO;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class DirectoryWrap : IDirectory
    {
        public bool Exists(string path) => Directory.Exists(path);
        /// <summary>
        /// Returns the existing directory's info, without error, when it already exists.
        /// </summary>
        public DirectoryInfo CreateDirectory(string path) => Directory.CreateDirectory(path);
        /// <summary>
        /// Results are produced lazily as they are enumerated, while GetDirectories returns the
        /// full array.
        /// </summary>
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern) => Directory.EnumerateFiles(path, searchPattern);
        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption) => Directory.GetDirectories(path, searchPattern, searchOption);
    }
}
