/*
 * Holds one error record tied to a tenant, subscription and CA, with JSON names that match the
 * property names. The two filling constructors take tenant and subscription either from a
 * subscription admin record or from a CA record. Neither sets the dates, so both keep their
 * initializers.
 */
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCAErrorModel
    {
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }
        [JsonPropertyName("SubscriptionID")]
        public string? SubscriptionID { get; set; }
        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }
        [JsonPropertyName("Error")]
        public string? Error { get; set; }
        [JsonPropertyName("ErrorDescription")]
        public string ErrorDescription { get; set; } = string.Empty;
        [JsonPropertyName("ErrorDate")]
        public DateTime ErrorDate { get; set; } = DateTime.UtcNow;
        [JsonPropertyName("ExpiresAt")]
        public DateTime ExpiresAt { get; set; } = DateTime.UtcNow.AddDays(1);

        public DBCAErrorModel()
        {

        }

        public DBCAErrorModel(DbSubscriptionAdminInfoModel subscription, string caID, string error, string errorDescription)
        {

            TenantID = subscription.TenantID;
            SubscriptionID = subscription.SubscriptionID;
            CAID = caID;
            Error = error;
            ErrorDescription = errorDescription;
        }

        public DBCAErrorModel(DBCAModel ca, string error, string errorDescription)
        {

            TenantID = ca.TenantID;
            // The CA record calls its subscription field SubID, and its value is copied into
            // SubscriptionID here.
            SubscriptionID = ca.SubID;
            CAID = ca.CAID;
            Error = error;
            ErrorDescription = errorDescription;
        }
    }
}
