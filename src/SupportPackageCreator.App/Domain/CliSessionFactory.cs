/*
 * Builds CliSession objects for ICliSessionFactory from the package reader, memory mapped file
 * reader, file info factory, clock and environment it receives at construction.
 */
using SupportPackageCreator.App.Interfaces;
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreator.App.Domain;

public partial class CliSessionFactory : ICliSessionFactory 
{
    private readonly IDateTime _dateTimeInstance;
    private readonly IEnvironment _environmentInstance;
    private readonly IFileInfoFactory _fileInfoFactory;
    private readonly IMemoryMappedFileReader _memoryMappedFileReader;
    private readonly ISupportPackageReader _supportPackageReader;

    public CliSessionFactory(ISupportPackageReader supportPackageReader,
        IMemoryMappedFileReader memoryMappedFileReader,
        IFileInfoFactory fileInfoFactory,
        IDateTime dateTimeInstance,
        IEnvironment environmentInstance)
    {
        _supportPackageReader = supportPackageReader;
        _memoryMappedFileReader = memoryMappedFileReader;
        _fileInfoFactory = fileInfoFactory;
        _dateTimeInstance = dateTimeInstance;
        _environmentInstance = environmentInstance;
    }

    /// <summary>
    /// Turns an optional timeout into an absolute end time on the injected clock. Null stays null,
    /// and a 30-minute timeout at 10:00 gives 10:30.
    /// </summary>
    private DateTime? CalculateEndTime(TimeSpan? timeout)
    {
        return timeout == null ? null : _dateTimeInstance.Now.Add(timeout.Value).DateTimeInstance;
    }
}
