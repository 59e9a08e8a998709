using System.Text.Json.Serialization;

namespace ACMELibrary.Models
{
    /// <summary>
    /// A flattened JWS (RFC 7515 section 7.2.2), the body of a signed ACME request.
    /// </summary>
    public class JsonWebSignature
    {
        [JsonPropertyName("protected")]
        public string Protected { get; set; } = string.Empty;

        [JsonPropertyName("payload")]
        public string Payload { get; set; } = string.Empty;

        [JsonPropertyName("signature")]
        public string Signature { get; set; } = string.Empty;
    }
}
