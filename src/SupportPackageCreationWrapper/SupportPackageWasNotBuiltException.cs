using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreationWrapper;

/// <summary>
/// The SupportPackageCreator could not be run or ended with an error code; the log names it.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
public class SupportPackageWasNotBuiltException() : Exception("The support package was not built.");
