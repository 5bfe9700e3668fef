/*
 * Holds what one support package consists of: system and user programs to run, and file sets to
 * collect. The runner hands the user descriptors to the user executor and the file sets to the
 * pattern parser.
 */
using SupportPackageCreator.App.Domain.ExecutableDescriptors;

namespace SupportPackageCreator.App.Domain;

public class SupportPackage
{
    public SupportPackage(IEnumerable<SystemServiceDescriptor> systemServiceDescriptors,
        IEnumerable<UserServiceDescriptor> userServiceDescriptors,
        IEnumerable<FileSet> fileSets)
    {
        SystemServiceDescriptors = systemServiceDescriptors;
        UserServiceDescriptors = userServiceDescriptors;
        FileSets = fileSets;
    }

    public IEnumerable<FileSet> FileSets { get; }

    public IEnumerable<SystemServiceDescriptor> SystemServiceDescriptors { get; }

    public IEnumerable<UserServiceDescriptor> UserServiceDescriptors { get; }
}
