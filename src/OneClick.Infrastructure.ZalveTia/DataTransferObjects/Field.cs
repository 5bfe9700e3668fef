/*
 * One id/value pair of the prepare-ticket body's field list, written as "id" and "value", and set
 * only through the constructor.
 */
using System.Text.Json.Serialization;

namespace OneClick.Infrastructure.ZalveTia.DataTransferObjects
{
    public class Field
    {
        public Field(string id, string value)
        {
            Id = id;
            Value = value;
        }

        [JsonPropertyName("id")]
        public string Id { get; private set; }

        [JsonPropertyName("value")]
        public string Value { get; private set; }
    }
}
