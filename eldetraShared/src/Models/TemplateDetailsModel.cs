/*
 * Maps a stored CA template and its related data into one JSON-shaped view. A parameterless
 * constructor serves deserialization, and four mapping constructors each handle a different
 * source. The DBCATemplates constructors copy the common columns, then branch on the exact
 * CATemplateType text: SSL and SCEP types receive ACME, SCEP types get challenge settings, MDM
 * connections and algorithm lists parsed from stored JSON, and SSL types get
 * subject-alternative-name flags. The issuing-CA constructor adds certificate PEM and parent CA
 * data, and the PublicCATemplateDetails constructor fills fixed defaults. Property initializers
 * supply every value a constructor leaves untouched.
 */
using eldetra.Shared.Services;
using SSHManWeb.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class TemplateDetailsModel
{
    public TemplateDetailsModel()
    {
    }

    /// <summary>
    /// Primary constructor for mapping CA Templates to Template Models with their approvers and allowed domains populated
    /// </summary>
    /// <param name="template">CA Template Database Model</param>
    /// <param name="acls">All ACLs granted to a template</param>
    /// <param name="allowedDomains">Domain Names this Template can sign for.</param>
    public TemplateDetailsModel(DBCATemplates template, List<DBCATemplateApproversandRequesters> acls, List<APIResultModel> allowedDomains, string caFriendlyName, List<ExternalCAForAuthenticationModel> externalCAsForAuth, List<string> caSubjectKeyIdentifiers, List<MDMConnectionDetails> mdmConnections)
    {
        TenantID = template.TenantID;
        CAID = template.CAID;
        CAFriendlyName = caFriendlyName;
        TemplateName = template.TemplateName;
        CATemplateType = template.CATemplateType;
        TemplateID = template.TemplateID;
        DualKeyRequired = template.DualKeyRequired;
        AllowWildCardDomains = template.AllowWildCardDomains;
        AllowWildcardDomainOwnership = template.AllowWildcardDomainOwnership;
        AllowAllOrgAsRequesters = template.AllowAllOrgAsRequesters;
        KeyUsage = template.KeyUsage;
        MaxCertLifeDays = template.MaxCertLifeDays;
        DomainRestrictions = template.DomainRestrictions;
        CAKeyType = template.CAKeyType;
        CAHashing = template.CAHashing;

        // ACME is copied only for these two exact type strings; any other type keeps false.
        if (CATemplateType is "SSL Template" or "SCEP Template")
        {
            ACME = template.ACME;
        }
        // A null acls leaves both lists empty. ACLTYPE matching is ordinal and case-sensitive, so
        // "approver" or any other value is skipped.
        if (acls != null)
        {
            foreach (DBCATemplateApproversandRequesters acl in acls)
            {
                if (acl.ACLTYPE.Equals("Approver"))
                {
                    Approvers.Add(new AADObjectModel(acl.ObjectId, acl.FriendlyName, acl.ObjectType));
                }
                else if (acl.ACLTYPE.Equals("Requester"))
                {
                    ApprovedAADRequesters.Add(new AADObjectModel(acl.ObjectId, acl.FriendlyName, acl.ObjectType));
                }
            }
        }
        // A null argument keeps the empty default list instead of assigning null.
        if (allowedDomains != null)
        {
            AllowedDomains = allowedDomains;
        }
        if (!string.IsNullOrWhiteSpace(template.EKUs))
        {
            // Split does not trim, so stored text "a, b" yields the entries "a" and " b".
            EKUs = template.EKUs.Split(',').ToList();
        }

        // Only the exact text "SCEP Template" takes this branch, and a blank stored hashing or
        // encryption value falls back to the ELDETRAConstants defaults.
        if (CATemplateType == "SCEP Template")
        {
            SCEPDynamicChallenge = template.SCEPDynamicChallenge;
            SCEPStaticChallenge = template.SCEPStaticChallenge;
            // The argument is assigned as passed, so null replaces the empty default; non-SCEP
            // templates keep the empty list.
            MdmConnections = mdmConnections;
            SCEPSelfService = template.SCEPSelfService;
            SCEPUserName = template.SCEPUserName;
            SCEPChallengeLength = template.SCEPChallengeLength;
            SCEPHashingAllowed = string.IsNullOrWhiteSpace(template.SCEPHashingAllowed) ? ELDETRAConstants.DefaultHashingAlgorithms : JsonSerializer.Deserialize<List<APIResultModel>>(template.SCEPHashingAllowed)!;
            // If no entry's Message is "SHA1", new(false, "SHA1") is appended, so a stored list
            // naming only SHA256 ends with a trailing SHA1 entry.
            if (SCEPHashingAllowed.All(x => x.Message != "SHA1"))
            {
                SCEPHashingAllowed.Add(new(false, "SHA1"));
            }

            SCEPEncryptionAllowed = string.IsNullOrWhiteSpace(template.SCEPEncryptionAllowed) ? ELDETRAConstants.DefaultEncryptionAlgorithms : JsonSerializer.Deserialize<List<APIResultModel>>(template.SCEPEncryptionAllowed)!;
        }
        else if (CATemplateType == "SSL Template")
        {
            // Replaces the default SAN flags with ones converted from the template's stored
            // AllowedSubjectAltTypes.
            SSLCASubjectAltTypes = ELDETRAConstants.ConvertDbSubjectAltToAPIResult(template.AllowedSubjectAltTypes);
        }

        // Blank ExtraEKUs leaves CustomEKUs as the empty default list.
        if (!string.IsNullOrWhiteSpace(template.ExtraEKUs))
        {
            CustomEKUs = JsonSerializer.Deserialize<List<EKUModel>>(template.ExtraEKUs);
        }
        // Assigned without a null check, unlike AllowedDomains, so a null argument leaves these
        // properties null.
        ExternalCAsForAuth = externalCAsForAuth;
        CACertificatesSKIs = caSubjectKeyIdentifiers;
    }

    /// <summary>
    /// Constructor that supports Windows 2012 SCEP CAs that do not support ACLs or Certificate Templates.
    /// </summary>
    /// <param name="template">Database Model</param>
    public TemplateDetailsModel(DBCATemplates template, string caFriendlyName, List<ExternalCAForAuthenticationModel> externalCAsForAuth, List<string> caSubjectKeyIdentifiers)
    {
        // Same mapping as the primary constructor, minus ACLs, allowed domains and MDM
        // connections, which keep their empty defaults.
        CAID = template.CAID;
        CAFriendlyName = caFriendlyName;
        TemplateName = template.TemplateName;
        CATemplateType = template.CATemplateType;
        TemplateID = template.TemplateID;
        DualKeyRequired = template.DualKeyRequired;
        AllowWildCardDomains = template.AllowWildCardDomains;
        AllowWildcardDomainOwnership = template.AllowWildcardDomainOwnership;
        AllowAllOrgAsRequesters = template.AllowAllOrgAsRequesters;
        KeyUsage = template.KeyUsage;
        MaxCertLifeDays = template.MaxCertLifeDays;
        DomainRestrictions = template.DomainRestrictions;
        CAKeyType = template.CAKeyType;
        CAHashing = template.CAHashing;
        TenantID = template.TenantID;
        if (CATemplateType is "SSL Template" or "SCEP Template")
        {
            ACME = template.ACME;
        }
        if (!string.IsNullOrWhiteSpace(template.EKUs))
        {
            EKUs = template.EKUs.Split(',').ToList();
        }

        if (CATemplateType == "SCEP Template")
        {
            SCEPDynamicChallenge = template.SCEPDynamicChallenge;
            SCEPStaticChallenge = template.SCEPStaticChallenge;
            SCEPSelfService = template.SCEPSelfService;
            SCEPUserName = template.SCEPUserName;
            SCEPChallengeLength = template.SCEPChallengeLength;
            SCEPHashingAllowed = string.IsNullOrWhiteSpace(template.SCEPHashingAllowed) ? ELDETRAConstants.DefaultHashingAlgorithms : JsonSerializer.Deserialize<List<APIResultModel>>(template.SCEPHashingAllowed)!;
            if (SCEPHashingAllowed.All(x => x.Message != "SHA1"))
            {
                SCEPHashingAllowed.Add(new(false, "SHA1"));
            }

            SCEPEncryptionAllowed = string.IsNullOrWhiteSpace(template.SCEPEncryptionAllowed) ? ELDETRAConstants.DefaultEncryptionAlgorithms : JsonSerializer.Deserialize<List<APIResultModel>>(template.SCEPEncryptionAllowed)!;
        }
        else if (CATemplateType == "SSL Template")
        {
            SSLCASubjectAltTypes = ELDETRAConstants.ConvertDbSubjectAltToAPIResult(template.AllowedSubjectAltTypes);
        }

        if (!string.IsNullOrWhiteSpace(template.ExtraEKUs))
        {
            CustomEKUs = JsonSerializer.Deserialize<List<EKUModel>>(template.ExtraEKUs);
        }
        ExternalCAsForAuth = externalCAsForAuth;
        CACertificatesSKIs = caSubjectKeyIdentifiers;
    }

    /// <summary>
    /// Throws ArgumentNullException for a null template or issuingCA; caFriendlyName is not
    /// checked. Only a subset of template columns is copied, so DualKeyRequired stays false,
    /// AllowAllOrgAsRequesters stays true, and EKU, SCEP and ACME fields keep their defaults.
    /// </summary>
    public TemplateDetailsModel(DBCATemplates template, string caFriendlyName, DBCALocalWorkerModel issuingCA)
    {
        ArgumentNullException.ThrowIfNull(template);
        ArgumentNullException.ThrowIfNull(issuingCA);

        TenantID = template.TenantID;
        CAID = template.CAID;
        CAFriendlyName = caFriendlyName;
        TemplateName = template.TemplateName;
        CATemplateType = template.CATemplateType;
        TemplateID = template.TemplateID;
        AllowWildCardDomains = template.AllowWildCardDomains;
        AllowWildcardDomainOwnership = template.AllowWildcardDomainOwnership;
        MaxCertLifeDays = template.MaxCertLifeDays;
        CAKeyType = template.CAKeyType;
        CAHashing = template.CAHashing;
        // The CA's own certificate, its parent CA ID and the parent certificate come from
        // issuingCA, not from the template.
        CAPem = issuingCA.CACertificate;
        CAParentCAID = issuingCA.ParentCAID;
        CAParentCaPem = issuingCA.ParentCert;
    }

    public TemplateDetailsModel(PublicCATemplateDetails caTemplate)
    {
        TenantID = caTemplate.TenantID;
        CAID = caTemplate.CAID;
        CAFriendlyName = caTemplate.CAFriendlyName;
        TemplateName = caTemplate.TemplateName;
        CATemplateType = caTemplate.CATemplateType;
        TemplateID = caTemplate.TemplateID;
        DualKeyRequired = caTemplate.DualKeyRequired;
        AllowWildCardDomains = caTemplate.AllowWildCardDomains;
        AllowWildcardDomainOwnership = caTemplate.AllowWildcardDomainOwnership;
        AllowAllOrgAsRequesters = caTemplate.AllowAllOrgAsRequesters;
        // The source's lists are assigned directly rather than rebuilt element by element.
        Approvers = caTemplate.Approvers;
        ApprovedAADRequesters = caTemplate.ApprovedAADRequesters;
        // Values the public source lacks are fixed: empty key usage, "Allow All Domains", "RSA
        // 4096" and "SHA256".
        KeyUsage = string.Empty;
        MaxCertLifeDays = caTemplate.MaxCertLifeDays;
        DomainRestrictions = "Allow All Domains";
        CAKeyType = "RSA 4096";
        CAHashing = "SHA256";
        // Rebuilds the same SAN flags as the property initializer, with only DNS and IP Address
        // marked true.
        SSLCASubjectAltTypes = ELDETRAConstants.AllowedSSLSans.Select(type => new APIResultModel()
        {
            Success = type is "DNS" or "IP Address",
            Message = type
        }).ToList();
    }

    /// <summary>
    /// Starts at DefaultOn (2) rather than the enum's zero value ForcedOn, so a JSON payload
    /// without this key keeps DefaultOn.
    /// </summary>
    [JsonPropertyName("CAEmailPreference")]
    public CAEmailPreferenceEnum CAEmailPreference { get; set; } = CAEmailPreferenceEnum.DefaultOn;

    [JsonPropertyName("TenantID")]
    public string? TenantID { get; set; }

    [JsonPropertyName("CAID")]
    public string? CAID { get; set; }

    [JsonPropertyName("CAFriendlyName")]
    public string? CAFriendlyName { get; set; }

    /// <summary>
    /// Defaults to "SSL Template"; constructors compare this text exactly, so other spellings match
    /// neither branch.
    /// </summary>
    [JsonPropertyName("CATemplateType")]
    public string CATemplateType { get; set; } = "SSL Template";

    [JsonPropertyName("CAType")]
    public string? CAType { get; set; }

    [JsonPropertyName("CATier")]
    public string? CATier { get; set; }

    [JsonPropertyName("CAPem")]
    public string CAPem { get; set; } = string.Empty;

    /// <summary>
    /// The JSON key is ParentCAID, not the property name; ParentCaPem below likewise differs from
    /// CAParentCaPem.
    /// </summary>
    [JsonPropertyName("ParentCAID")]
    public string CAParentCAID { get; set; } = string.Empty;

    [JsonPropertyName("ParentCaPem")]
    public string CAParentCaPem { get; set; } = string.Empty;

    /// <summary>
    /// A new GUID is generated on each construction. It is overwritten when a constructor copies a
    /// template ID or when deserialized JSON contains TemplateID.
    /// </summary>
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; } = Guid.NewGuid().ToString();

    [JsonPropertyName("TemplateName")]
    public string TemplateName { get; set; } = string.Empty;

    [JsonPropertyName("DualKeyRequired")]
    public bool DualKeyRequired { get; set; }

    [JsonPropertyName("AllowWildCardDomains")]
    public bool AllowWildCardDomains { get; set; }

    [JsonPropertyName("AllowWildcardDomainOwnership")]
    public bool? AllowWildcardDomainOwnership { get; set; }

    /// <summary>
    /// Defaults to true, which the issuing-CA constructor leaves in place because it never sets
    /// this property.
    /// </summary>
    [JsonPropertyName("AllowAllOrgAsRequesters")]
    public bool AllowAllOrgAsRequesters { get; set; } = true;

    [JsonPropertyName("ApprovedAADRequesters")]
    public List<AADObjectModel> ApprovedAADRequesters { get; set; } = [];

    [JsonPropertyName("Approvers")]
    public List<AADObjectModel> Approvers { get; set; } = [];

    [JsonPropertyName("AllowedDomains")]
    public List<APIResultModel> AllowedDomains { get; set; } = [];

    [JsonPropertyName("EKUs")]
    public List<string> EKUs { get; set; } = [];

    [JsonPropertyName("CustomEKUs")]
    public List<EKUModel> CustomEKUs { get; set; } = [];

    [JsonPropertyName("KeyUsage")]
    public string? KeyUsage { get; set; }

    [JsonPropertyName("MaxCertLifeDays")]
    public int MaxCertLifeDays { get; set; }

    [JsonPropertyName("DomainRestrictions")]
    public string? DomainRestrictions { get; set; }

    [JsonPropertyName("CAKeyType")]
    public string? CAKeyType { get; set; }

    [JsonPropertyName("CAHashing")]
    public string? CAHashing { get; set; }

    /// <summary>
    /// The JSON key is cased ScepUserName, unlike the property name.
    /// </summary>
    [JsonPropertyName("ScepUserName")]
    public string SCEPUserName { get; set; } = string.Empty;

    [JsonPropertyName("MDMConnections")]
    public List<MDMConnectionDetails> MdmConnections { get; set; } = [];

    /// <summary>
    /// Defaults to 16 until a SCEP template's stored length overwrites it.
    /// </summary>
    [JsonPropertyName("SCEPChallengeLength")]
    public int SCEPChallengeLength { get; set; } = 16;

    [JsonPropertyName("SCEPDynamicChallenge")]
    public bool SCEPDynamicChallenge { get; set; }

    [JsonPropertyName("SCEPStaticChallenge")]
    public bool SCEPStaticChallenge { get; set; }

    /// <summary>
    /// No constructor here sets this or SCEPUserPassword, so both stay empty unless assigned or
    /// deserialized.
    /// </summary>
    [JsonPropertyName("SCEPSecret")]
    public string SCEPSecret { get; set; } = string.Empty;

    [JsonPropertyName("SCEPUserPassword")]
    public string SCEPUserPassword { get; set; } = string.Empty;

    /// <summary>
    /// Starts from the shared default list; the SCEP branch replaces it with parsed or default
    /// values.
    /// </summary>
    [JsonPropertyName("SCEPHashingAllowed")]
    public List<APIResultModel> SCEPHashingAllowed { get; set; } = ELDETRAConstants.DefaultHashingAlgorithms;

    [JsonPropertyName("SCEPEncryptionAllowed")]
    public List<APIResultModel> SCEPEncryptionAllowed { get; set; } = ELDETRAConstants.DefaultEncryptionAlgorithms;

    [JsonPropertyName("ACME")]
    public bool ACME { get; set; }

    /// <summary>
    /// If checked, this will allow for this SCEP Template to be used by the SCEP Self-Service Portal for creating a Templates
    /// Scep Self-Service profile.
    /// </summary>
    [JsonPropertyName("SCEPSelfService")]
    public bool SCEPSelfService { get; set; }

    [JsonPropertyName("SCEPSelfServiceProfiles")]
    public List<SelfServiceProfileModel> SCEPSelfServiceProfiles { get; set; } = [];

    /// <summary>
    /// Each name in AllowedSSLSans becomes an entry whose Message is the name, with Success true
    /// only for "DNS" or "IP Address" and false for any other name.
    /// </summary>
    [JsonPropertyName("SSLCASubjectAltTypes")]
    public List<APIResultModel> SSLCASubjectAltTypes { get; set; } = [.. ELDETRAConstants.AllowedSSLSans.Select(type => new APIResultModel()
    {
        Success = type is "DNS" or "IP Address",
        Message = type
    })];

    /// <summary>
    /// CA Template List of External CAs for Authentication
    /// </summary>
    [JsonPropertyName("ExternalCAsForAuth")]
    public List<ExternalCAForAuthenticationModel> ExternalCAsForAuth { get; set; } = [];

    [JsonPropertyName("CACertificatesSKIs")]
    public List<string> CACertificatesSKIs { get; set; } = [];

    /// <summary>
    /// Returns true when at least one template's type is exactly "SSL Template". For example,
    /// [SCEP, SSL] gives true, an empty sequence gives false, and null throws
    /// ArgumentNullException.
    /// </summary>
    public static bool SupportsESTEnrollment(IEnumerable<TemplateDetailsModel> caTemplates)
    {
        ArgumentNullException.ThrowIfNull(caTemplates);

        return caTemplates.Any(caTemplate => caTemplate.CATemplateType == "SSL Template");
    }
}

/// <summary>
/// Values are explicit and skip 3, jumping from DefaultOn = 2 to DefaultOff = 4.
/// </summary>
public enum CAEmailPreferenceEnum
{
    ForcedOn = 0,

    ForcedOff = 1,

    DefaultOn = 2,

    DefaultOff = 4
}
