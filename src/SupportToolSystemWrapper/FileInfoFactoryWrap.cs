using System;
using System.IO;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class FileInfoFactoryWrap : IFileInfoFactory
    {
        /// <summary>
        /// No file has to exist here; a missing file first fails when Length is read.
        /// </summary>
        public IFileInfo Create(string fileName) => new FileInfoWrap(new FileInfo(fileName));
    }

    public class FileInfoWrap : IFileInfo
    {
        private readonly FileInfo _fileInfo;

        public FileInfoWrap(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        public string FullName => _fileInfo.FullName;
        public string Name => _fileInfo.Name;
        /// <summary>
        /// Throws FileNotFoundException for a missing file; FileInfo caches values after the first
        /// read.
        /// </summary>
        public long Length => _fileInfo.Length;
        public DateTime LastWriteTime => _fileInfo.LastWriteTime;
    }
}
