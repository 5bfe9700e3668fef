/*
 * Reads the prepare-ticket response: error code, message, URL and a list of rejected fields, each
 * with its own code, message, field id and question reference. InvalidFieldsAsString flattens that
 * list into one text line per field and puts "not given" in place of any missing part.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace OneClick.Infrastructure.ZalveTia.DataTransferObjects
{
    public class PrepareTicketResponseDto
    {
        [JsonPropertyName("errorCode")]
        public int? ErrorCode { get; set; }
        
        [JsonPropertyName("invalidFields")]
        public List<InvalidField> InvalidFields { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonPropertyName("url")]
        public string Url { get; set; }

        public string InvalidFieldsAsString()
        {
            // A null list gives an empty string; an empty list also gives one, because the loop
            // appends nothing.
            if (InvalidFields == null)
            {
                return string.Empty;
            }

            var sb = new System.Text.StringBuilder();

            foreach (var invalidField in InvalidFields)
            {
                string reference = invalidField.QuestionReference ?? "not given";
                string fieldId = invalidField.FieldId ?? "not given";
                // A null code becomes "not given"; otherwise the int's text is used, e.g. 42 gives
                // "42".
                string errorCode = invalidField.ErrorCode == null ? "not given" : invalidField.ErrorCode.ToString() ?? string.Empty;
                string errorMessage = invalidField.ErrorMessage ?? "not given";
                // Example: field "vin", code 3, no reference, message "bad" gives "Invalid field:
                // vin/questionReference: not given. Code: 3. Message: bad." followed by a line
                // break.
                sb.AppendLine($"Invalid field: {fieldId}/questionReference: {reference}. Code: {errorCode}. Message: {errorMessage}.");
            }

            return sb.ToString();
        }
    }

    public class InvalidField
    {
        [JsonPropertyName("errorCode")]
        public int? ErrorCode { get; set; }

        [JsonPropertyName("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonPropertyName("fieldId")]
        public string FieldId { get; set; }

        [JsonPropertyName("questionReference")]
        public string QuestionReference { get; set; }
    }
}
