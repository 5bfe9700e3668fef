/*
 * Defines a more specific package-building exception; because it derives from
 * PackageBuilderException, handlers that catch the base type also receive this one.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.Crosscutting.Exceptions;

[ExcludeFromCodeCoverage]
[Serializable]
public class PackageNotFoundException : PackageBuilderException
{
    public PackageNotFoundException()
    {
    }

    public PackageNotFoundException(string? message) : base(message)
    {
    }

    public PackageNotFoundException(string? message, Exception inner) : base(message, inner)
    {
    }
}
