/*
 * One template sent in CACreateRequestModel.CATemplates; ValidateCACreateRequest checks its
 * lifetime, domain restriction, allowed domains and SAN types with the same rules that template
 * edits use.
 */
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A template requested with a new CA.</summary>
public class CACertTemplateReqModel
{
    [JsonPropertyName("CATemplateType")]
    public string CATemplateType { get; set; } = string.Empty;
    [JsonPropertyName("CATemplateName")]
    public string CATemplateName { get; set; } = string.Empty;
    [JsonPropertyName("DualKeyRequired")]
    public bool DualKeyRequired { get; set; }
    [JsonPropertyName("AllowWildCardDomains")]
    public bool AllowWildCardDomains { get; set; }
    [JsonPropertyName("AllowWildcardDomainOwnership")]
    public bool AllowWildcardDomainOwnership { get; set; }
    [JsonPropertyName("AllowAllOrgAsRequesters")]
    public bool AllowAllOrgAsRequesters { get; set; }
    [JsonPropertyName("KeyUsage")]
    public List<APIResultModel> KeyUsage { get; set; } = [];
    [JsonPropertyName("EKUs")]
    public List<EKUModel> EKUs { get; set; } = [];
    /// <summary>
    /// Nullable: it defaults to an empty list, but a JSON null leaves it null.
    /// </summary>
    [JsonPropertyName("CustomEKUs")]
    public List<EKUModel>? CustomEKUs { get; set; } = [];
    /// <summary>
    /// Must be at least one day, so the default of 0 fails validation.
    /// </summary>
    [JsonPropertyName("MaxCertLifeDays")]
    public int MaxCertLifeDays { get; set; }
    /// <summary>
    /// Must be one of ELDETRAConstants.ALLOWDOMAINTYPES, so the empty default fails.
    /// </summary>
    [JsonPropertyName("DomainRestrictions")]
    public string DomainRestrictions { get; set; } = string.Empty;
    [JsonPropertyName("EZSCRequestor")]
    public string EZSCRequestor { get; set; } = string.Empty;
    [JsonPropertyName("ACME")]
    public bool ACME { get; set; }
    [JsonPropertyName("SCEPDynamicChallenge")]
    public bool SCEPDynamicChallenge { get; set; }
    [JsonPropertyName("SCEPStaticChallenge")]
    public bool SCEPStaticChallenge { get; set; }
    [JsonPropertyName("SCEPSelfService")]
    public bool SCEPSelfService { get; set; }
    [JsonPropertyName("SCEPUserName")]
    public string SCEPUserName { get; set; } = string.Empty;
    [JsonPropertyName("SCEPChallengeLength")]
    public int SCEPChallengeLength { get; set; }
    /// <summary>
    /// Each entry's Message must be a name in ELDETRAConstants.AllowedSSLSans, such as "DNS";
    /// ConvertDbSubjectAltToAPIResult builds lists of this shape, with the flag marking the allowed
    /// types.
    /// </summary>
    [JsonPropertyName("SSLCASubjectAltTypes")]
    public List<APIResultModel> SSLCASubjectAltTypes { get; set; } = [];
    /// <summary>
    /// Each entry's Message is checked as a domain name, and wildcards are allowed.
    /// </summary>
    [JsonPropertyName("AllowedDomains")]
    public List<APIResultModel> AllowedDomains { get; set; } = [];
    [JsonPropertyName("Approvers")]
    public List<AADObjectModel> Approvers { get; set; } = [];
    [JsonPropertyName("ApprovedAADRequesters")]
    public List<AADObjectModel> ApprovedAADRequesters { get; set; } = [];
    /// <summary>
    /// The JSON name is the upper-case "MDMConnections", while the property is MdmConnections.
    /// </summary>
    [JsonPropertyName("MDMConnections")]
    public List<MDMConnectionDetails> MdmConnections { get; set; } = [];
    /// <summary>
    /// Stays null unless the JSON sends it.
    /// </summary>
    [JsonPropertyName("ParentCAID")]
    public string? ParentCAID { get; set; }
}
