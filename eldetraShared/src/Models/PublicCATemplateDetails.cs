/*
 * Describes a public CA template in a returnable shape. It holds the template's settings, the CA's
 * friendly name, the approver and requester lists split out of the template's ACL rows, the domain
 * lists and an error message. The error constructor sets only ErrorMessage, so a failure can be
 * returned in the same shape. The main constructor builds the full form from a template record, a
 * CA record and ACL rows.
 */
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Used to store template details of a public ca request.
    /// </summary>
    public class PublicCATemplateDetails
    {
        public PublicCATemplateDetails()
        {
        }

        /// <summary>
        /// For failures. Every other member keeps its default; AllowAllOrgAsRequesters stays true
        /// and DomainRestrictions keeps its default text.
        /// </summary>
        public PublicCATemplateDetails(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public PublicCATemplateDetails(DBCATemplates template, DBCAModel dbCA, List<DBCATemplateApproversandRequesters> templateAcls)
        {
            TenantID = template.TenantID;
            CAID = template.CAID;
            CAFriendlyName = dbCA.CAFriendlyName;
            MaxCertLifeDays = template.MaxCertLifeDays;
            DualKeyRequired = template.DualKeyRequired;
            AllowWildCardDomains = template.AllowWildCardDomains;
            AllowWildcardDomainOwnership = template.AllowWildcardDomainOwnership;
            AllowAllOrgAsRequesters = template.AllowAllOrgAsRequesters;
            TemplateID = template.TemplateID;
            CATemplateType = template.CATemplateType;
            TemplateName = template.TemplateName;
            DomainRestrictions = template.DomainRestrictions;
            // A null profile on the template becomes an empty string, so Profile is never null
            // after this constructor.
            Profile = template.LetsEncryptProfile ?? string.Empty;
            // A null ACL list is skipped, which leaves both the approver and the requester lists
            // empty.
            if (templateAcls != null)
            {
                foreach (var acl in templateAcls)
                {
                    // string.Equals here is ordinal and case-sensitive. A row whose type is
                    // neither exactly Approver nor exactly Requester, for example approver in
                    // lower case, is ignored. A null ACLTYPE throws.
                    if (acl.ACLTYPE.Equals("Approver"))
                    {
                        Approvers.Add(new SSHManWeb.Shared.Models.AADObjectModel(acl.ObjectId, acl.FriendlyName, acl.ObjectType));
                    }
                    else if (acl.ACLTYPE.Equals("Requester"))
                    {
                        ApprovedAADRequesters.Add(new SSHManWeb.Shared.Models.AADObjectModel(acl.ObjectId, acl.FriendlyName, acl.ObjectType));
                    }
                }
            }
        }

        [JsonPropertyName("ErrorMessage")]
        public string ErrorMessage { get; set; } = string.Empty;

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; } = string.Empty;

        [JsonPropertyName("MaxCertLifeDays")]
        public int MaxCertLifeDays { get; set; }

        [JsonPropertyName("DualKeyRequired")]
        public bool DualKeyRequired { get; set; }

        [JsonPropertyName("AllowWildCardDomains")]
        public bool AllowWildCardDomains { get; set; }

        /// <summary>
        /// Nullable, unlike the other flags, so readers must handle a missing value as well as true
        /// and false.
        /// </summary>
        [JsonPropertyName("AllowWildcardDomainOwnership")]
        public bool? AllowWildcardDomainOwnership { get; set; }

        [JsonPropertyName("AllowAllOrgAsRequesters")]
        public bool AllowAllOrgAsRequesters { get; set; } = true;

        [JsonPropertyName("ApprovedAADRequesters")]
        public List<SSHManWeb.Shared.Models.AADObjectModel> ApprovedAADRequesters { get; set; } = [];

        [JsonPropertyName("CATemplateType")]
        public string CATemplateType { get; set; } = string.Empty;

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; } = string.Empty;

        [JsonPropertyName("TemplateName")]
        public string TemplateName { get; set; } = string.Empty;

        [JsonPropertyName("Approvers")]
        public List<SSHManWeb.Shared.Models.AADObjectModel> Approvers { get; set; } = [];

        /// <summary>
        /// No constructor fills AllowedDomains, AvailableDomains or TemplateAllowedDomains; they
        /// start empty and the caller must set them.
        /// </summary>
        [JsonPropertyName("AllowedDomains")]
        public List<PublicDomainResponseInfo> AllowedDomains { get; set; } = [];

        [JsonPropertyName("AvailableDomains")]
        public List<PublicDomainResponse> AvailableDomains { get; set; } = [];

        [JsonPropertyName("DomainRestrictions")]
        public string DomainRestrictions { get; set; } = "Allow Specific Domains";

        [JsonPropertyName("Profile")]
        public string Profile { get; set; } = string.Empty;

        [JsonPropertyName("TemplateAllowedDomains")]
        public List<SSHManWeb.Shared.Models.APIResultModel> TemplateAllowedDomains { get; set; } = [];
    }
}
