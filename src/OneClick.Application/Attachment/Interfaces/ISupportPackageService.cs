using SupportPackagesShared.DataTypes;

namespace OneClick.Application.Attachment.Interfaces;

/// <summary>
/// Creates the ticket's support package and hands every part to the distributor with its meta
/// data; gives the parts' paths.
/// </summary>
public interface ISupportPackageService
{
    Task<IReadOnlyList<string>> CreateAndHandOver(string supportPackageId, string? vehicleId, Meta meta);
}

public interface ISupportPackageCreationServiceSettings
{
    string SupportPackageResultFolderPath { get; }
    string DeviceInfoFilePath { get; }
}
