/*
 * Carries an administrator's billing change for one tenant's subscription as JSON: the target
 * plan, a reason and an optional expiry date. System.Text.Json uses the empty constructor when it
 * reads the object, and callers use the other constructor to set every property at once.
 */
using System;
using System.Text.Json.Serialization;

namespace EZRadiusCentral.Shared.Models
{
    public class AdminBillingChangeRequest
    {
        public AdminBillingChangeRequest()
        {

        }
        public AdminBillingChangeRequest(string tenantId, string subscriptionId, string planID, string reason, DateTime? expiryDate)
        {
            TenantId = tenantId;
            SubscriptionId = subscriptionId;
            PlanID = planID;
            Reason = reason;
            ExpiryDate = expiryDate;
        }

        /// <summary>
        /// JsonPropertyName fixes each wire name to the exact text given, so a camelCase naming
        /// policy set on the serializer does not rename these properties.
        /// </summary>
        [JsonPropertyName("TenantId")]
        public string TenantId { get; set; }
        [JsonPropertyName("SubscriptionId")]
        public string SubscriptionId { get; set; }
        [JsonPropertyName("PlanID")]
        public string PlanID { get; set; }
        [JsonPropertyName("Reason")]
        public string Reason { get; set; }
        [JsonPropertyName("ExpiryDate")]
        public DateTime? ExpiryDate { get; set; }
    }
}
