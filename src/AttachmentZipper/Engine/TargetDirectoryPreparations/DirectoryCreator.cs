/*
 * Makes sure a directory exists through the injected IDirectory wrapper. It creates the directory
 * only when it is absent, so calling it for an existing directory does nothing.
 */
using SupportToolSystemWrapper.Interfaces;
namespace AttachmentZipper.Engine.TargetDirectoryPreparations;
public class DirectoryCreator : IDirectoryCreator
{
    private readonly IDirectory _directoryInstance;
    public DirectoryCreator(IDirectory directoryInstance)
    {
        _directoryInstance = directoryInstance;
    }
    public void CreateDirectory(string targetDirectory)
    {
        if (!_directoryInstance.Exists(targetDirectory))
        {
            _directoryInstance.CreateDirectory(targetDirectory);
        }
    }
}
