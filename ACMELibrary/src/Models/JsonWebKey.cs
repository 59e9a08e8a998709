using System.Text.Json.Serialization;

namespace ACMELibrary.Models
{
    /// <summary>
    /// A public JSON Web Key (RFC 7517); "kty" must be present.
    /// </summary>
    public class JsonWebKey
    {
        [JsonPropertyName("kty")]
        [JsonRequired]
        public string Kty { get; set; } = string.Empty;
    }
}
