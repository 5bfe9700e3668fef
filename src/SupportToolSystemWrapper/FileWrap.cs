using System.IO;
using System.Text;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class FileWrap : IFile
    {
        public bool Exists(string path) => File.Exists(path);
        /// <summary>
        /// File.Delete does nothing when the file itself is absent.
        /// </summary>
        public void Delete(string path) => File.Delete(path);
        /// <summary>
        /// Without an encoding, File.WriteAllText writes UTF-8 without a byte order mark.
        /// </summary>
        public void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);
        public void WriteAllText(string path, string contents, Encoding encoding) => File.WriteAllText(path, contents, encoding);
    }
}
