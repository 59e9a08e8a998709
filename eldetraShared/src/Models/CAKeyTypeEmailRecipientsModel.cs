/*
 * Defines an immutable result about emailing for one CA key type: the recipients, a count of
 * tenants to email, and the tenant IDs that had no recipients or whose admin lookup failed.
 * System.Text.Json builds it through the marked constructor.
 */
using System.Collections.Generic;
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models{
    public class CAKeyTypeEmailRecipientsModel
    {
        [JsonConstructor]
        public CAKeyTypeEmailRecipientsModel(string caKeyType, int tenantsToEmailCount, List<EmailInformationModel> recipients, List<string> tenantIDsWithoutRecipients, List<string> tenantIDsWithAdminLookupProblems)
        {
            this.CAKeyType = caKeyType;
            this.TenantsToEmailCount = tenantsToEmailCount;
            this.Recipients = recipients;
            this.TenantIDsWithoutRecipients = tenantIDsWithoutRecipients;
            this.TenantIDsWithAdminLookupProblems = tenantIDsWithAdminLookupProblems;
        }

        [JsonPropertyName("CAKeyType")]
        public string CAKeyType{ get; }

        /// <summary>
        /// Set on its own rather than derived from Recipients, so it need not equal
        /// Recipients.Count.
        /// </summary>
        [JsonPropertyName("TenantsToEmailCount")]
        public int TenantsToEmailCount{ get; }

        [JsonPropertyName("Recipients")]
        public List<EmailInformationModel> Recipients { get; }

        [JsonPropertyName("TenantIDsWithoutRecipients")]
        public List<string> TenantIDsWithoutRecipients { get; }

        [JsonPropertyName("TenantIDsWithAdminLookupProblems")]
        public List<string> TenantIDsWithAdminLookupProblems { get; }
    }
}
