/*
 * Carries the optional extras that travel with the source files (args, fin, readme and a device
 * info file path) as nullable values that are set once in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
namespace AttachmentZipper.Dto;
[ExcludeFromCodeCoverage]
public class OptionalData
{
    public OptionalData(string? args, string? fin, string? readme, string? deviceInfoFilePath)
    {
        Fin = fin;
        Readme = readme;
        DeviceInfoFilePath = deviceInfoFilePath;
        Args = args;
    }
    public string? Args { get; }
    public string? DeviceInfoFilePath { get; }
    public string? Fin { get; }
    public string? Readme { get; }
}
