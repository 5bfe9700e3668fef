namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Wraps System.IO.Path so callers can be tested without touching the file system.
    /// </summary>
    public interface IPath
    {
        string GetDirectoryName(string path);
        string GetFileName(string path);
        string GetFileNameWithoutExtension(string path);
        string Combine(params string[] paths);
    }
}
