/*
 * Links one domain to a certificate template and copies the tenant, CAID and template IDs from
 * that template, so each record carries the full identifying set.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBTemplateAllowedDomains
    {
        public DBTemplateAllowedDomains() { }
        /// <summary>
        /// Takes a single domain, so a template with several domains needs one instance per domain.
        /// </summary>
        public DBTemplateAllowedDomains(DBCATemplates template, string domain)
        {
            this.TenantID = template.TenantID;
            this.CAID = template.CAID;
            this.TemplateID = template.TemplateID;
            this.Domain = domain;
        }

        [Key]
        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; }

        [JsonPropertyName("Domain")]
        public string Domain { get; set; }
    }
}
