/*
 * Describes one domain of a public CA with its validation state, expiry, method and level, and its
 * wildcard and ACME flags. One constructor takes raw strings and computes Validated from the
 * expiry. The other copies a stored domain record's values as they are.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Data model to handle domains asscoiated with Public CA API request
    /// </summary>
    public class PublicDomainResponse
    {
        public PublicDomainResponse()
        {
        }

        public PublicDomainResponse(string domainID, string domainName, string expirationDate, string vettingLevel, string vettingMethod)
        {
            DomainID = domainID;
            DomainName = domainName;
            if (!string.IsNullOrWhiteSpace(expirationDate))
            {
                // DateTime.Parse uses the current culture and throws FormatException on text it
                // cannot read. Blank or whitespace input skips parsing and leaves the expiry null.
                ValidationDateExpiry = DateTime.Parse(expirationDate);
            }
            ValidationLevel = vettingLevel;
            ValidationMethod = vettingMethod;
            // Validated is true only when an expiry was parsed and it lies after the current UTC
            // time: an expiry one day ahead gives true, while a past or missing expiry gives
            // false. DateTime comparison ignores Kind, so the parsed value is compared as if it
            // were UTC.
            Validated = ValidationDateExpiry != null && ValidationDateExpiry > DateTime.UtcNow;
        }

        public PublicDomainResponse(PublicDomainResponseInfo dbDomain)
        {
            DomainID = dbDomain.DomainID;
            DomainName = dbDomain.DomainName;
            Validated = dbDomain.Validated;
            ValidationMethod = dbDomain.ValidationMethod;
            ValidationLevel = dbDomain.ValidationLevel;
            ValidationDateExpiry = dbDomain.ValidationDateExpiry;
            AllowWildCards = dbDomain.AllowWildCards;
            AllowACME = dbDomain.AllowACME;
        }

        [JsonPropertyName("DomainID")]
        public string DomainID { get; set; } = string.Empty;

        [JsonPropertyName("DomainName")]
        public string DomainName { get; set; } = string.Empty;

        [JsonPropertyName("Validated")]
        public bool Validated { get; set; }

        [JsonPropertyName("ValidationMethod")]
        public string ValidationMethod { get; set; } = string.Empty;

        [JsonPropertyName("ValidationLevel")]
        public string ValidationLevel { get; set; } = string.Empty;

        [JsonPropertyName("ValidationDateExpiry")]
        public DateTime? ValidationDateExpiry { get; set; }

        [JsonPropertyName("AllowWildCards")]
        public bool AllowWildCards { get; set; }

        [JsonPropertyName("AllowACME")]
        public bool AllowACME { get; set; } = true;
    }
}
