/*
 * Contract for readying the location of a target archive before it is written.
 */
namespace AttachmentZipper.Engine.TargetDirectoryPreparations;
public interface ITargetDirectoryPreparer
{
    void Prepare(string targetFileFullPath);
}
