using System.Text.Json.Serialization;

namespace ACMELibrary.Models
{
    /// <summary>
    /// An ACME problem document (RFC 8555 section 6.7, RFC 7807 names).
    /// </summary>
    public class ACMEErrorModel
    {
        [JsonPropertyName("type")]
        public ErrorType Type { get; set; }

        [JsonPropertyName("detail")]
        public string Detail { get; set; } = string.Empty;
    }
}
