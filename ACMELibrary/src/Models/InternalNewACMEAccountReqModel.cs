using System.Text.Json.Serialization;

namespace ACMELibrary.Models
{
    /// <summary>
    /// A new-account request sent to the CA portal: the contacts and the account key as JWK JSON text.
    /// </summary>
    public class InternalNewACMEAccountReqModel
    {
        [JsonPropertyName("Contact")]
        public string[] Contact { get; set; } = [];

        [JsonPropertyName("SigningKey")]
        public string SigningKey { get; set; } = string.Empty;
    }
}
