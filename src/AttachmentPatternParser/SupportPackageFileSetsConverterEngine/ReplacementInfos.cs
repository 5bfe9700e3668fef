/*
 * Session and vehicle identifiers that PlaceholderFiller substitutes into directories and
 * patterns.
 */
using System.Diagnostics.CodeAnalysis;

namespace AttachmentPatternParser.SupportPackageFileSetsConverterEngine
{
    [ExcludeFromCodeCoverage]
    public class ReplacementInfos(string sessionId, string vehicleId)
    {
        public string SessionId { get; } = sessionId;

        public string VehicleId { get; } = vehicleId;
    }
}
