/*
 * Forms the JSON body of the prepare-ticket request: service id, error code, technical text,
 * context and field list. The constructor sets each of them once, and they are written under the
 * attribute names.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace OneClick.Infrastructure.ZalveTia.DataTransferObjects
{
    public class PrepareTicketDto
    {
        /// <summary>
        /// The fields list is stored by reference, so the caller's later changes to it show up in
        /// the serialized body.
        /// </summary>
        public PrepareTicketDto(string serviceId, string errorCode, string technicalErrorMessage, Context context, List<Field> fields)
        {
            ServiceId = serviceId;
            ErrorCode = errorCode;
            TechnicalErrorMessage = technicalErrorMessage;
            Context = context;
            Fields = fields;
        }

        [JsonPropertyName("context")]
        public Context Context { get; private set; }

        [JsonPropertyName("errorCode")]
        public string ErrorCode { get; private set; }

        [JsonPropertyName("fields")]
        public List<Field> Fields { get; private set; }

        [JsonPropertyName("serviceId")]
        public string ServiceId { get; private set; }

        /// <summary>
        /// This property is written under the JSON key "technicalContextJson", not under a key
        /// matching its own name.
        /// </summary>
        [JsonPropertyName("technicalContextJson")]
        public string TechnicalErrorMessage { get; private set; }
    }
}
