namespace SupportToolSystemWrapper.Interfaces
{
    public interface IDirectoryInfoFactory
    {
        /// <summary>
        /// A factory lets tests hand out fake directory views for any path.
        /// </summary>
        IDirectoryInfo Create(string path);
    }
}
