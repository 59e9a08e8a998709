/*
 * Pairs an audit request with the tenant and subscription it applies to, so both travel together
 * as one JSON body.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace EZRadiusCentral.Shared.Models
{
    public class AdminBillingRequestModel
    {
        public AdminBillingRequestModel()
        {

        }
        public AdminBillingRequestModel(AuditRequestModel auditRequest, string tenantID, string subscriptionID)
        {
            AuditRequest = auditRequest;
            TenantID = tenantID;
            SubscriptionID = subscriptionID;

        }
        [JsonPropertyName("AuditRequest")]
        public AuditRequestModel AuditRequest { get; set; }

        /// <summary>
        /// The wire names here end in a capital D (TenantID, SubscriptionID), unlike TenantId and
        /// SubscriptionId in AdminBillingChangeRequest. Default System.Text.Json matching is
        /// case-sensitive, so the two shapes are not interchangeable.
        /// </summary>
        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }
        [JsonPropertyName("SubscriptionID")]
        public string SubscriptionID { get; set; }

    }
}
