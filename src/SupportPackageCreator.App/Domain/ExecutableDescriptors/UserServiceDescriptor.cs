/*
 * Describes one program for IUserExecutorService by path, parameters and output redirection path,
 * with no session id. The runner passes the package's whole list of these to
 * RunUserServiceExecutors.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.App.Domain.ExecutableDescriptors;

[ExcludeFromCodeCoverage]
public class UserServiceDescriptor
{
    public UserServiceDescriptor(PathToExecutable pathToExecutable, ExecutableParameters executableParameters,
        string outputRedirectionPath)
    {
        PathToExecutable = pathToExecutable;
        ExecutableParameters = executableParameters;
        OutputRedirectionPath = outputRedirectionPath;
    }

    public ExecutableParameters ExecutableParameters { get; }

    public string OutputRedirectionPath { get; }

    public PathToExecutable PathToExecutable { get; }
}
