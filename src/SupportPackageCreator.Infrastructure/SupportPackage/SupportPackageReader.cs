/*
 * Looks up one package by id and converts it to the domain model for a session. Each Read parses
 * the whole configuration file again, so edits to the file show up on the next call.
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

namespace SupportPackageCreator.Infrastructure.SupportPackage;

public class SupportPackageReader : ISupportPackageReader
{
    private readonly ISupportPackageConverter _supportPackageConverter;
    private readonly ISupportPackagesParser _supportPackagesParser;

    public SupportPackageReader(ISupportPackagesParser supportPackagesParser, ISupportPackageConverter supportPackageConverter)
    {
        _supportPackagesParser = supportPackagesParser;
        _supportPackageConverter = supportPackageConverter;
    }

    /// <summary>
    /// Throws PackageNotFoundException for an unknown id.
    /// </summary>
    public App.Domain.SupportPackage Read(PackageId supportPackageId, SessionId sessionId)
    {
        // Parsing comes first, so a file that fails its schema check throws before any id is
        // looked up.
        var legacySupportPackage = new SupportPackageIdHelper().GetSupportPackageById(_supportPackagesParser.Parse(), supportPackageId);
        return _supportPackageConverter.FromDto(sessionId, legacySupportPackage);
    }
}
