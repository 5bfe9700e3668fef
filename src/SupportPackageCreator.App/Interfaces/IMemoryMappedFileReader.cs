/*
 * Reads a list of additional file paths from a named memory mapped file.
 */
namespace SupportPackageCreator.App.Interfaces;

public interface IMemoryMappedFileReader
{
    IEnumerable<string> GetAdditionalFiles(string memoryMappedFilename);
}
