using System.IO;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class PathWrap : IPath
    {
        public string GetDirectoryName(string path) => Path.GetDirectoryName(path);
        public string GetFileName(string path) => Path.GetFileName(path);
        public string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(path);
        /// <summary>
        /// A rooted later part discards the earlier ones: Combine("a", "/b") gives "/b".
        /// </summary>
        public string Combine(params string[] paths) => Path.Combine(paths);
    }
}
