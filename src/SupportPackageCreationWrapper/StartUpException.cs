/*
 * An exception that always carries a message and the inner exception behind it.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreationWrapper;

[Serializable]
[ExcludeFromCodeCoverage]
public class StartUpException(string message, Exception innerException) : Exception(message, innerException);
