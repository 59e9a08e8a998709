/*
 * Defines the stored device enrollment policy row for one CA. It is built either from a template
 * ID alone or from an administrator's DeviceEnrollmentPolicyModel; the second constructor chains
 * into the first, so both paths get a fresh XCEP policy ID and concurrency token.
 */
using System;
using System.Text.Json.Serialization;
using eldetra.Shared.Services;

namespace eldetra.Shared.Models{
    /// <summary>
    /// Per-CA row recording whether device enrollment is enabled, the
    /// enrollment base URL, the allowed client realms, the template, the
    /// XCEP policy ID and the daily enrollment limit per subscription.
    /// </summary>
    public class DBDeviceEnrollmentPolicy
    {
        public DBDeviceEnrollmentPolicy(){
        }

        /// <summary>
        /// Generates new GUID strings for XCEPPolicyID and ConcurrencyToken on every call, so each
        /// construction yields a distinct policy ID and token. Enabled and the daily limit stay
        /// false and 0 here.
        /// </summary>
        public DBDeviceEnrollmentPolicy(
            string tenantID,
            string caid,
            string templateID
        ){
            this.TenantID = tenantID;
            this.CAID = caid;
            this.TemplateID = templateID;
            this.XCEPPolicyID = Guid.NewGuid().ToString();
            this.ConcurrencyToken = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The chained call reads TemplateID through ?. because it runs before this body. A null
        /// administratorEdits therefore reaches ThrowIfNull and raises ArgumentNullException
        /// instead of failing inside the chained call.
        /// </summary>
        public DBDeviceEnrollmentPolicy(
            string tenantID,
            string caid,
            DeviceEnrollmentPolicyModel administratorEdits
        ) : this(tenantID, caid, administratorEdits?.TemplateID ?? string.Empty){
            ArgumentNullException.ThrowIfNull(administratorEdits);
            this.Enabled = administratorEdits.Enabled;
            // A null URL or realm string becomes empty, so these properties keep the non-null
            // values their initializers give.
            this.EnrollmentBaseURL = administratorEdits.EnrollmentBaseURL ?? string.Empty;
            this.AllowedClientRealms = administratorEdits.AllowedClientRealms ?? string.Empty;
            this.MaxEnrollmentsPerSubscriptionPerDay = administratorEdits.MaxEnrollmentsPerSubscriptionPerDay;
        }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("EnrollmentBaseURL")]
        public string EnrollmentBaseURL { get; set; } = string.Empty;

        [JsonPropertyName("Enabled")]
        public bool Enabled { get; set; }

        [JsonPropertyName("AllowedClientRealms")]
        public string AllowedClientRealms { get; set; } = string.Empty;

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; }

        [JsonPropertyName("XCEPPolicyID")]
        public string XCEPPolicyID { get; set; } = string.Empty;

        [JsonPropertyName("MaxEnrollmentsPerSubscriptionPerDay")]
        public int MaxEnrollmentsPerSubscriptionPerDay { get; set; }

        /// <summary>The optimistic concurrency token.</summary>
        [JsonPropertyName("ConcurrencyToken")]
        public string ConcurrencyToken { get; set; } = string.Empty;
    }
}
