/*
 * Describes one certificate template of a CA and builds it four ways: from a new template request,
 * by merging edits into a stored template, from a public CA request, and as a plain copy. Identity
 * fields come from the CA or the stored template, while key type and hashing follow the CA rather
 * than the request. List-shaped inputs are flattened into comma-joined strings or JSON text, so
 * each template persists as flat scalar fields.
 */
using eldetra.Shared.Services;
using SSHManWeb.Shared.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCATemplates
    {

        [Key]
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }

        /// <summary>
        /// With TemplateName, defaults to the SSL type, so a template built by the parameterless
        /// constructor or deserialised without these fields is treated as an SSL template.
        /// </summary>
        [JsonPropertyName("CATemplateType")]
        public string CATemplateType { get; set; } = "SSL Template";

        /// <summary>
        /// A new GUID per instance; only the merge and copy constructors carry over an existing ID,
        /// so the other two constructors produce a new template identity.
        /// </summary>
        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; } = Guid.NewGuid().ToString();

        [JsonPropertyName("TemplateName")]
        public string TemplateName { get; set; } = "SSL Template";

        [JsonPropertyName("DualKeyRequired")]
        public bool DualKeyRequired { get; set; }

        [JsonPropertyName("AllowWildCardDomains")]
        public bool AllowWildCardDomains { get; set; }

        [JsonPropertyName("AllowWildcardDomainOwnership")]
        public bool AllowWildcardDomainOwnership { get; set; }

        [JsonPropertyName("AllowAllOrgAsRequesters")]
        public bool AllowAllOrgAsRequesters { get; set; } = true;

        [JsonPropertyName("KeyUsage")]
        public string KeyUsage { get; set; } = string.Empty;

        [JsonPropertyName("EKUs")]
        public string EKUs { get; set; } = string.Empty;

        [JsonPropertyName("MaxCertLifeDays")]
        public int MaxCertLifeDays { get; set; }

        [JsonPropertyName("DomainRestrictions")]
        public string DomainRestrictions { get; set; }

        [JsonPropertyName("EZSCRequestor")]
        public string EZSCRequestor { get; set; } = string.Empty;

        [JsonPropertyName("CAKeyType")]
        public string? CAKeyType { get; set; }

        [JsonPropertyName("CAHashing")]
        public string? CAHashing { get; set; }

        [JsonPropertyName("SCEPDynamicChallenge")]
        public bool SCEPDynamicChallenge { get; set; }

        [JsonPropertyName("SCEPStaticChallenge")]
        public bool SCEPStaticChallenge { get; set; }

        [JsonPropertyName("SCEPSelfService")]
        public bool SCEPSelfService { get; set; }

        [JsonPropertyName("ACMEBypassDomainOwnership")]
        public bool ACMEBypassDomainOwnership { get; set; }

        [JsonPropertyName("ACME")]
        public bool ACME { get; set; }
        
        [JsonPropertyName("LetsEncryptProfile")]
        public string LetsEncryptProfile { get; set; } = "classic";

        [JsonPropertyName("SCEPSecretLocation")]
        public string SCEPSecretLocation { get; set; } = string.Empty;

        [JsonPropertyName("ScepUserName")]
        public string SCEPUserName { get; set; } = string.Empty;

        [JsonPropertyName("SCEPUserPasswordLocation")]
        public string SCEPUserPasswordLocation { get; set; } = string.Empty;

        [JsonPropertyName("SCEPChallengeLength")]
        public int SCEPChallengeLength { get; set; } = 16;

        /// <summary>
        /// Both SCEP allow-lists are kept as JSON text, starting from the serialised default
        /// algorithm sets; the merge constructor re-serialises the edited lists for SCEP templates.
        /// </summary>
        [JsonPropertyName("SCEPHashingAllowed")]
        public string SCEPHashingAllowed { get; set; } = JsonSerializer.Serialize(ELDETRAConstants.DefaultHashingAlgorithms);

        [JsonPropertyName("SCEPEncryptionAllowed")]
        public string SCEPEncryptionAllowed { get; set; } = JsonSerializer.Serialize(ELDETRAConstants.DefaultEncryptionAlgorithms);

        [JsonPropertyName("ExtraEKUs")]
        public string ExtraEKUs { get; set; } = string.Empty;

        [JsonPropertyName("AllowedSubjectAltTypes")]
        public string AllowedSubjectAltTypes { get; set; } = string.Empty;

        public DBCATemplates()
        {

        }

        /// <summary>
        /// Builds a new template from a creation request: IDs come from the CA, TemplateID stays
        /// the fresh GUID, and the SCEP secret and password locations and the Let's Encrypt profile
        /// keep their initial values.
        /// </summary>
        public DBCATemplates(DBCAModel dBCA, CACertTemplateReqModel caTemplateReq)
        {
            TenantID = dBCA.TenantID;
            CAID = dBCA.CAID;
            CATemplateType = caTemplateReq.CATemplateType;
            TemplateName = caTemplateReq.CATemplateName;
            DualKeyRequired = caTemplateReq.DualKeyRequired;
            AllowWildCardDomains = caTemplateReq.AllowWildCardDomains;
            // Wildcard domain ownership is kept only for the exact, case-sensitive type "SSL
            // Template"; for any other type it is forced to false even when requested.
            AllowWildcardDomainOwnership = caTemplateReq.AllowWildcardDomainOwnership
                && "SSL Template".Equals(caTemplateReq.CATemplateType);
            AllowAllOrgAsRequesters = caTemplateReq.AllowAllOrgAsRequesters;
            // Keeps the Message of each KeyUsage entry whose Success is true, comma-joined with no
            // spaces; e.g. entries (true, "DigitalSignature"), (false, "CRLSign"), (true,
            // "KeyEncipherment") give "DigitalSignature,KeyEncipherment", and no successful
            // entries give an empty string.
            KeyUsage = string.Join(',', caTemplateReq.KeyUsage.Where(x => x.Success).Select(y => y.Message));
            MaxCertLifeDays = caTemplateReq.MaxCertLifeDays;
            DomainRestrictions = caTemplateReq.DomainRestrictions;
            CAKeyType = dBCA.CAKeyType;
            CAHashing = dBCA.CAHashing;
            EZSCRequestor = caTemplateReq.EZSCRequestor;
            // Stores the OIDs of the selected EKUs as a comma-joined list, in the request's order.
            EKUs = string.Join(',', caTemplateReq.EKUs.Where(i => i.Selected).Select(x => x.Oid));
            SCEPDynamicChallenge = caTemplateReq.SCEPDynamicChallenge;
            SCEPStaticChallenge = caTemplateReq.SCEPStaticChallenge;
            ACME = caTemplateReq.ACME;
            SCEPSelfService = caTemplateReq.SCEPSelfService;
            SCEPUserName = caTemplateReq.SCEPUserName;
            SCEPChallengeLength = caTemplateReq.SCEPChallengeLength;
            // The SCEP algorithm lists are reset to the defaults here regardless of the request;
            // only the merge constructor stores custom lists.
            SCEPHashingAllowed = JsonSerializer.Serialize(ELDETRAConstants.DefaultHashingAlgorithms);
            SCEPEncryptionAllowed = JsonSerializer.Serialize(ELDETRAConstants.DefaultEncryptionAlgorithms);

            // A null or empty CustomEKUs leaves ExtraEKUs as an empty string instead of
            // serialising an empty array.
            if (caTemplateReq.CustomEKUs?.Any() == true)
            {
                ExtraEKUs = JsonSerializer.Serialize(caTemplateReq.CustomEKUs);
            }
        }


        /// <summary>
        /// Applies an edit to a stored template: identity, type, name, key usage, EKUs, domain
        /// rules and requester field come from the stored template, the editable flags and lifetime
        /// from the edit, and key type and hashing from the main CA so the template follows the
        /// CA's current settings.
        /// </summary>
        public DBCATemplates(DBCATemplates existingTemplate, TemplateDetailsModel templateDetails, DBCAModel mainCA)
        {
            TenantID = existingTemplate.TenantID;
            CAID = existingTemplate.CAID;
            CATemplateType = existingTemplate.CATemplateType;
            TemplateID = existingTemplate.TemplateID;
            DualKeyRequired = templateDetails.DualKeyRequired;
            AllowWildCardDomains = templateDetails.AllowWildCardDomains;
            // True only when the service accepts this type and name and the chosen value is true,
            // where the edit's value wins and the stored value is used when the edit sends null;
            // e.g. a null edit over a stored true stays true if the service allows it.
            AllowWildcardDomainOwnership = WildcardDomainOwnershipService.TemplateSupportsWildcardDomainOwnership(
                existingTemplate.CATemplateType,
                existingTemplate.TemplateName)
                && (templateDetails.AllowWildcardDomainOwnership ?? existingTemplate.AllowWildcardDomainOwnership);
            AllowAllOrgAsRequesters = templateDetails.AllowAllOrgAsRequesters;
            KeyUsage = existingTemplate.KeyUsage;
            EKUs = existingTemplate.EKUs;
            TemplateName = existingTemplate.TemplateName;
            MaxCertLifeDays = templateDetails.MaxCertLifeDays;
            DomainRestrictions = existingTemplate.DomainRestrictions;
            EZSCRequestor = existingTemplate.EZSCRequestor;
            CAHashing = mainCA.CAHashing;
            CAKeyType = mainCA.CAKeyType;
            LetsEncryptProfile = existingTemplate.LetsEncryptProfile;
            ACME = templateDetails.ACME;

            // SCEP settings are taken only for the exact type "SCEP Template": secret, password
            // location and challenge length come from the stored template, the flags, user name
            // and algorithm lists from the edit. Other types keep the initial SCEP values.
            if (existingTemplate.CATemplateType == "SCEP Template")
            {
                SCEPDynamicChallenge = templateDetails.SCEPDynamicChallenge;
                SCEPStaticChallenge = templateDetails.SCEPStaticChallenge;
                SCEPSelfService = templateDetails.SCEPSelfService;
                SCEPSecretLocation = existingTemplate.SCEPSecretLocation;
                SCEPUserName = templateDetails.SCEPUserName;
                SCEPUserPasswordLocation = existingTemplate.SCEPUserPasswordLocation;
                SCEPChallengeLength = existingTemplate.SCEPChallengeLength;
                SCEPHashingAllowed = JsonSerializer.Serialize(templateDetails.SCEPHashingAllowed);
                SCEPEncryptionAllowed = JsonSerializer.Serialize(templateDetails.SCEPEncryptionAllowed);
            } else if (existingTemplate.CATemplateType == "SSL Template")
            {
                // Turns the Message of each successful alt-name entry into its integer code with
                // ConvertSubjectAltToInt and comma-joins the codes; templates of other types keep
                // AllowedSubjectAltTypes empty.
                AllowedSubjectAltTypes = string.Join(",", templateDetails.SSLCASubjectAltTypes.Where(x => x.Success).Select(y => ELDETRAConstants.ConvertSubjectAltToInt(y.Message)));
            }

            // ExtraEKUs is rebuilt only from the edit; an empty CustomEKUs list leaves it empty
            // rather than keeping the stored value.
            if (templateDetails.CustomEKUs.Any())
            {
                ExtraEKUs = JsonSerializer.Serialize(templateDetails.CustomEKUs);
            }
        }

        /// <summary>
        /// Builds the single template of a public CA: the type is fixed, the name is the CA's
        /// friendly name, key usage is cleared and EKUs stay empty.
        /// </summary>
        public DBCATemplates(DBCAModel dBCA, PublicCATemplateRequestModel caTemplateReq)
        {
            TenantID = dBCA.TenantID;
            CAID = dBCA.CAID;
            CATemplateType = "Public CA Template";
            TemplateName = dBCA.CAFriendlyName;
            DualKeyRequired = caTemplateReq.DualKeyRequired;
            AllowWildCardDomains = caTemplateReq.AllowWildCardDomains;
            AllowAllOrgAsRequesters = caTemplateReq.AllowAllOrgAsRequesters;
            KeyUsage = string.Empty;
            MaxCertLifeDays = caTemplateReq.MaxCertLifeDays;
            // The requested domain rule is kept only when the CA's friendly name is exactly "Let's
            // Encrypt CA" and the rule is in ALLOWDOMAINTYPES; any other case falls back to "Allow
            // Specific Domains".
            DomainRestrictions = "Let's Encrypt CA".Equals(dBCA.CAFriendlyName) && ELDETRAConstants.ALLOWDOMAINTYPES.Contains(caTemplateReq.DomainRestrictions) ? caTemplateReq.DomainRestrictions : "Allow Specific Domains";
            // Null or blank key type and hashing on the CA fall back to "RSA 4096" and "SHA256".
            CAKeyType = string.IsNullOrWhiteSpace(dBCA.CAKeyType) ? "RSA 4096" : dBCA.CAKeyType;
            CAHashing = string.IsNullOrWhiteSpace(dBCA.CAHashing) ? "SHA256" : dBCA.CAHashing;
            // A trimmed profile is kept only for the Let's Encrypt CA, with a null profile
            // becoming empty; every other public CA gets an empty profile, overriding the
            // "classic" default.
            LetsEncryptProfile = "Let's Encrypt CA".Equals(dBCA.CAFriendlyName) ? caTemplateReq.Profile?.Trim() ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Copies every stored field, TemplateID included, so the copy keeps the same identity as
        /// the original.
        /// </summary>
        public DBCATemplates(DBCATemplates existingTemplate)
        {
            TenantID = existingTemplate.TenantID;
            CAID = existingTemplate.CAID;
            CATemplateType = existingTemplate.CATemplateType;
            TemplateID = existingTemplate.TemplateID;
            TemplateName = existingTemplate.TemplateName;
            DualKeyRequired = existingTemplate.DualKeyRequired;
            AllowWildCardDomains = existingTemplate.AllowWildCardDomains;
            AllowWildcardDomainOwnership = existingTemplate.AllowWildcardDomainOwnership;
            AllowAllOrgAsRequesters = existingTemplate.AllowAllOrgAsRequesters;
            KeyUsage = existingTemplate.KeyUsage;
            MaxCertLifeDays = existingTemplate.MaxCertLifeDays;
            DomainRestrictions = existingTemplate.DomainRestrictions;
            EZSCRequestor = existingTemplate.EZSCRequestor;
            CAKeyType = existingTemplate.CAKeyType;
            CAHashing = existingTemplate.CAHashing;
            EKUs = existingTemplate.EKUs;
            SCEPDynamicChallenge = existingTemplate.SCEPDynamicChallenge;
            SCEPStaticChallenge = existingTemplate.SCEPStaticChallenge;
            SCEPSelfService = existingTemplate.SCEPSelfService;
            ACMEBypassDomainOwnership = existingTemplate.ACMEBypassDomainOwnership;
            ACME = existingTemplate.ACME;
            SCEPSecretLocation = existingTemplate.SCEPSecretLocation;
            SCEPUserName = existingTemplate.SCEPUserName;
            SCEPUserPasswordLocation = existingTemplate.SCEPUserPasswordLocation;
            SCEPChallengeLength = existingTemplate.SCEPChallengeLength;
            SCEPHashingAllowed = existingTemplate.SCEPHashingAllowed;
            SCEPEncryptionAllowed = existingTemplate.SCEPEncryptionAllowed;
            ExtraEKUs = existingTemplate.ExtraEKUs;
            AllowedSubjectAltTypes = existingTemplate.AllowedSubjectAltTypes;
            LetsEncryptProfile = existingTemplate.LetsEncryptProfile;
        }

    }
}
