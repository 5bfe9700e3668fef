namespace SupportToolSystemWrapper.Interfaces
{
    public interface IFileInfoFactory
    {
        /// <summary>
        /// FileInfoFactoryWrap creates the info without checking that the file exists.
        /// </summary>
        IFileInfo Create(string fileName);
    }
}
