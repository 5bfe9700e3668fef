/*
 * Wraps an executable's parameter string in its own type, apart from plain strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.App.Domain.ExecutableDescriptors;

[ExcludeFromCodeCoverage]
public class ExecutableParameters
{
    public ExecutableParameters(string parameters)
    {
        Parameters = parameters;
    }

    public string Parameters { get; }
}
