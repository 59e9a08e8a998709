using System.Text.Json.Serialization;

namespace ACMELibrary.Models
{
    /// <summary>
    /// An ACME account object (RFC 8555 section 7.1.2).
    /// </summary>
    public class ACMEAccountModel
    {
        [JsonPropertyName("contact")]
        public string[] Contact { get; set; } = [];

        [JsonPropertyName("termsOfServiceAgreed")]
        public bool TermsOfServiceAgreed { get; set; }
    }
}
