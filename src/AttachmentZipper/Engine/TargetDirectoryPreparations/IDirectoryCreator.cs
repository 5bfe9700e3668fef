/*
 * Contract for making sure that a given target directory exists.
 */
namespace AttachmentZipper.Engine.TargetDirectoryPreparations;
public interface IDirectoryCreator
{
    void CreateDirectory(string targetDirectory);
}
