/*
 * Carries the template settings submitted with a public CA request: approvers, allowed requesters,
 * key, wildcard, profile, lifetime and domain options. PublicCARequest holds it as CATemplate,
 * with a new instance by default.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Used to set various settings of a certificate through CPKI API.
    /// </summary>
    public class PublicCATemplateRequestModel
    {
        [JsonPropertyName("Approvers")]
        public List<SSHManWeb.Shared.Models.AADObjectModel> Approvers { get; set; } = [];

        /// <summary>
        /// Defaults to true, the same default PublicCATemplateDetails uses.
        /// </summary>
        [JsonPropertyName("AllowAllOrgAsRequesters")]
        public bool AllowAllOrgAsRequesters { get; set; } = true;

        [JsonPropertyName("ApprovedAADRequesters")]
        public List<SSHManWeb.Shared.Models.AADObjectModel> ApprovedAADRequesters { get; set; } = [];

        [JsonPropertyName("DualKeyRequired")]
        public bool DualKeyRequired { get; set; }

        [JsonPropertyName("AllowWildCardDomains")]
        public bool AllowWildCardDomains { get; set; }

        [JsonPropertyName("Profile")]
        public string Profile { get; set; } = string.Empty;

        /// <summary>
        /// A payload that omits MaxCertLifeDays gets 90, not zero.
        /// </summary>
        [JsonPropertyName("MaxCertLifeDays")]
        public int MaxCertLifeDays { get; set; } = 90;

        [JsonPropertyName("AllowedDomains")]
        public List<PublicDomainResponse> AllowedDomains { get; set; } = [];

        /// <summary>
        /// Defaults to the text Allow Specific Domains, the same default PublicCATemplateDetails
        /// uses.
        /// </summary>
        [JsonPropertyName("DomainRestrictions")]
        public string DomainRestrictions { get; set; } = "Allow Specific Domains";
    }
}
