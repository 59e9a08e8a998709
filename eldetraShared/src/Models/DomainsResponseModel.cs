/*
 * Wraps a domain listing result for JSON: a success flag, an error message that is empty unless
 * set, and the public domain entries, which start as an empty list.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DomainsResponseModel
    {
        public DomainsResponseModel()
        {
        }

        /// <summary>
        /// Sets only the status fields; Domains stays empty until the caller fills it.
        /// </summary>
        public DomainsResponseModel(bool success, string errorMessage)
        {
            Success = success;
            ErrorMessage = errorMessage;
        }

        [JsonPropertyName("Success")]
        public bool Success { get; set; }

        [JsonPropertyName("ErrorMessage")]
        public string ErrorMessage { get; set; } = string.Empty;

        [JsonPropertyName("Domains")]
        public List<PublicDomainResponse> Domains { get; set; } = [];
    }
}
