using System;

namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Wraps System.IO.FileInfo.
    /// </summary>
    public interface IFileInfo
    {
        string FullName { get; }
        string Name { get; }
        long Length { get; }
        /// <summary>
        /// FileInfoWrap passes on FileInfo's value, which is local time, not UTC.
        /// </summary>
        DateTime LastWriteTime { get; }
    }
}
