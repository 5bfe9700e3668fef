/*
 * Contract for deleting an archive already present at a target full path.
 */
namespace AttachmentZipper.Engine.TargetDirectoryPreparations;
public interface ITargetSingleZipFileRemover
{
    void Remove(string targetFileFullPath);
}
