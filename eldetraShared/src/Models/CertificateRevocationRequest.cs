using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Revokes a certificate of a CA, named by its SHA-1 thumbprint.
    /// </summary>
    public class CertificateRevocationRequest
    {
        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("Thumbprint")]
        public string Thumbprint { get; set; } = string.Empty;
    }
}
