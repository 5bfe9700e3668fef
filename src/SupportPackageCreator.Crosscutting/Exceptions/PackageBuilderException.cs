/*
 * Defines a general exception for package-building failures with the three usual constructors;
 * PackageNotFoundException derives from it, so catching this type catches both.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.Crosscutting.Exceptions;

[ExcludeFromCodeCoverage]
[Serializable]
public class PackageBuilderException : Exception
{
    public PackageBuilderException()
    {
    }

    public PackageBuilderException(string? message) : base(message)
    {
    }

    public PackageBuilderException(string? message, Exception inner) : base(message, inner)
    {
    }
}
