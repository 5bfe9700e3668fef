/*
 * Maps a response shaped with msg, code, data, exceptionInfo and timestamp keys, plus status,
 * error and path keys, onto one class of nullable properties. The ticket URL arrives under "data".
 */
using System.Text.Json.Serialization;

namespace OneClick.Infrastructure.ZalveTia.DataTransferObjects
{
    public class PrepareTicketResponseInChinaDto
    {
        [JsonPropertyName("msg")]
        public string Message { get; set; }
        [JsonPropertyName("code")]
        public int? StatusCode { get; set; }
        [JsonPropertyName("data")]
        public string Url { get; set; }
        /// <summary>
        /// Typed as object, so System.Text.Json reads it as a JsonElement rather than as a typed
        /// shape.
        /// </summary>
        [JsonPropertyName("exceptionInfo")]
        public object ExceptionInfo { get; set; }
        [JsonPropertyName("timestamp")]
        public string FailureTimestamp { get; set; }

        [JsonPropertyName("status")]
        public int? Status { get; set; }
        [JsonPropertyName("error")]
        public string Error { get; set; }
        [JsonPropertyName("path")]
        public string Path { get; set; }
    }
}
