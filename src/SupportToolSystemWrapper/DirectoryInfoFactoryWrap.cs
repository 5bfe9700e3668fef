using System.IO;
using System.Linq;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class DirectoryInfoFactoryWrap : IDirectoryInfoFactory
    {
        /// <summary>
        /// Constructing DirectoryInfo does not check that the folder exists. GetFiles throws
        /// DirectoryNotFoundException when it is missing.
        /// </summary>
        public IDirectoryInfo Create(string path) => new DirectoryInfoWrap(new DirectoryInfo(path));
    }

    public class DirectoryInfoWrap : IDirectoryInfo
    {
        private readonly DirectoryInfo _directoryInfo;

        public DirectoryInfoWrap(DirectoryInfo directoryInfo)
        {
            _directoryInfo = directoryInfo;
        }

        /// <summary>
        /// The whole array is built before returning, unlike a lazy enumeration.
        /// </summary>
        public IFileInfo[] GetFiles(string searchPattern, SearchOption searchOption) =>
            _directoryInfo.GetFiles(searchPattern, searchOption).Select(f => (IFileInfo)new FileInfoWrap(f)).ToArray();
    }
}
