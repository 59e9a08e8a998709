/*
 * Links one directory object, taken from an AADObjectModel, to a CA template under an ACL type, so
 * each stored row pairs a single object with a single template.
 */
using SSHManWeb.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCATemplateApproversandRequesters
    {
        [Key]
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }

        [JsonPropertyName("TemplateID")]
        public string? TemplateID { get; set; }

        [JsonPropertyName("ObjectId")]
        public string? ObjectId { get; set; }

        [JsonPropertyName("FriendlyName")]
        public string FriendlyName { get; set; } = string.Empty;

        [JsonPropertyName("ACLTYPE")]
        public string? ACLTYPE { get; set; }

        [JsonPropertyName("ObjectType")]
        public string? ObjectType { get; set; }

        public DBCATemplateApproversandRequesters() { }

        /// <summary>
        /// Tenant, CA and template IDs come from the template, identity and display fields from the
        /// directory object, and aclType is stored as given with no check of its value.
        /// </summary>
        public DBCATemplateApproversandRequesters(AADObjectModel acl, DBCATemplates template, string aclType)
        {
            TenantID = template.TenantID;
            CAID = template.CAID;
            TemplateID = template.TemplateID;
            ObjectId = acl.ObjectId;
            FriendlyName = acl.FriendlyName;
            ObjectType = acl.ObjectType;
            ACLTYPE = aclType;
        }
    }
}
