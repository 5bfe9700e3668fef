using System.Text;

namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Wraps System.IO.File.
    /// </summary>
    public interface IFile
    {
        bool Exists(string path);
        void Delete(string path);
        void WriteAllText(string path, string contents);
        /// <summary>
        /// The overload without an encoding leaves that choice to the implementation.
        /// </summary>
        void WriteAllText(string path, string contents, Encoding encoding);
    }
}
