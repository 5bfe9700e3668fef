/*
 * Reads extra file paths stored as a JSON array of strings in an existing named memory mapped
 * file. It returns an empty list when no name is given or no mapping of that name exists.
 */
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using SupportPackageCreator.App.Interfaces;

namespace SupportPackageCreator.App.Services;

public class MemoryMappedFileReader : IMemoryMappedFileReader
{
    private readonly ILogger<MemoryMappedFileReader> _logger;

    public MemoryMappedFileReader(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<MemoryMappedFileReader>();
    }

    public IEnumerable<string> GetAdditionalFiles(string memoryMappedFilename)
    {
        if (string.IsNullOrWhiteSpace(memoryMappedFilename))
        {
            _logger.LogInformation("No memory mapped file parameter. Not adding any additional files.");
            return new List<string>();
        }

        try
        {
            _logger.LogInformation("Trying to open memory mapped file: " + memoryMappedFilename);

            // OpenExisting needs the mapping to exist already. A missing mapping throws
            // FileNotFoundException, which is handled below, while other failures such as denied
            // rights or malformed JSON propagate to the caller.
            using var memoryMappedFile = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting(memoryMappedFilename,
                System.IO.MemoryMappedFiles.MemoryMappedFileRights.FullControl,
                HandleInheritability.None);

            _logger.LogInformation("opened");

            using var accessorStream = memoryMappedFile.CreateViewStream();

            // ReadString expects a 7-bit encoded length prefix followed by that many UTF-8 bytes,
            // the format BinaryWriter.Write(string) produces. For example, a payload of
            // ["C:\\a.log"] yields a list of one path.
            var rawJsonString = new BinaryReader(accessorStream, Encoding.UTF8).ReadString();

            _logger.LogInformation("Additional files: " + rawJsonString);

            var additionalFilePaths = JsonSerializer.Deserialize<List<string>>(rawJsonString);

            _logger.LogInformation($"Count of additional files: {additionalFilePaths!.Count}");

            return additionalFilePaths;
        }
        catch (FileNotFoundException exception)
        {
            _logger.LogError(exception,
                "Memory-mapped file does not exist. Don't use additional files (returning empty list of file paths).");
            return new List<string>();
        }
    }
}
