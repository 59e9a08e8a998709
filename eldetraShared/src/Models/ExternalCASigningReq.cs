/*
 * Carries a request to sign a CSR with the identified CA, with a validity length in months and a
 * CheckForCAFlag switch.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class ExternalCASigningReq
    {
        /// <summary>
        /// CAID and CSR stay null here, while the single-ID overload sets them to empty strings.
        /// </summary>
        public ExternalCASigningReq()
        {
        }

        public ExternalCASigningReq(string caid)
        {
            CAID = caid;
            CSR = string.Empty;
            FriendlyName = string.Empty;
        }

        public ExternalCASigningReq(string caid, string csr, string friendlyName)
        {
            CAID = caid;
            CSR = csr;
            FriendlyName = friendlyName;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("CSR")]
        public string CSR { get; set; }

        [JsonPropertyName("FriendlyName")]
        public string FriendlyName { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to 12 when neither the caller nor the JSON sets it.
        /// </summary>
        [JsonPropertyName("LengthInMonths")]
        public int LengthInMonths { get; set; } = 12;

        [JsonPropertyName("CheckForCAFlag")]
        public bool CheckForCAFlag { get; set; }
    }
}
