/*
 * Holds the context part of a prepare-ticket body: source system path, outlet id and user id,
 * which System.Text.Json writes under the attribute names.
 */
using System.Text.Json.Serialization;

namespace OneClick.Infrastructure.ZalveTia.DataTransferObjects
{
    public class Context
    {
        /// <summary>
        /// The parameter order here (path, outlet, user) differs from the property order below.
        /// </summary>
        public Context(string sourceSystemPath, string outletId, string userId)
        {
            SourceSystemPath = sourceSystemPath;
            OutletId = outletId;
            UserId = userId;
        }

        [JsonPropertyName("outletId")]
        public string OutletId { get; private set; }

        [JsonPropertyName("sourceSystemPath")]
        public string SourceSystemPath { get; private set; }

        [JsonPropertyName("userId")]
        public string UserId { get; private set; }
    }
}
