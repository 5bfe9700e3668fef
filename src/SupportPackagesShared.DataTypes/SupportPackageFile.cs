using System.Diagnostics.CodeAnalysis;

namespace SupportPackagesShared.DataTypes;

/// <summary>
/// One archive of a support package, by its full path.
/// </summary>
[ExcludeFromCodeCoverage]
public record SupportPackageFile(string Path);
