/*
 * Describes one program to run, with its parameters, an output redirection path and the session it
 * belongs to. Unlike UserServiceDescriptor it carries a SessionId, and it only stores these
 * values.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.App.Domain.ExecutableDescriptors;

[ExcludeFromCodeCoverage]
public class SystemServiceDescriptor
{
    public SystemServiceDescriptor(PathToExecutable pathToExecutable, ExecutableParameters executableParameters,
        SessionId sessionId, string outputRedirectionPath)
    {
        PathToExecutable = pathToExecutable;
        ExecutableParameters = executableParameters;
        SessionId = sessionId;
        OutputRedirectionPath = outputRedirectionPath;
    }

    public ExecutableParameters ExecutableParameters { get; }

    public string OutputRedirectionPath { get; }

    public PathToExecutable PathToExecutable { get; }

    public SessionId SessionId { get; }
}
