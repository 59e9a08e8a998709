using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Used when CPKI is calling an external tenant to approve or deny a domain registration request
    /// </summary>
    public class MSPDomainRequest
    {
        /// <summary>
        /// System.Text.Json uses this parameterless constructor when deserializing, so the
        /// two-argument overload is for callers building a request in code.
        /// </summary>
        [JsonConstructor]
        public MSPDomainRequest() { }

        /// <summary>
        /// Neither argument is checked; a null here reaches the serialized CAID or DomainID
        /// unchanged.
        /// </summary>
        public MSPDomainRequest(string caID, string domainID)
        {
            CAID = caID;
            DomainID = domainID;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("DomainID")]
        public string DomainID { get; set; }
    }
}
