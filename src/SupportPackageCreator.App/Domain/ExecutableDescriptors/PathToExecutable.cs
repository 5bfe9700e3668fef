/*
 * Wraps an executable's path in its own type rather than a plain string.
 */
namespace SupportPackageCreator.App.Domain.ExecutableDescriptors;

public class PathToExecutable
{
    public PathToExecutable(string path)
    {
        Path = path;
    }

    public string Path { get; }
}
