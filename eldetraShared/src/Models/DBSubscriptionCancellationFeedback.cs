/*
 * Stores one piece of cancellation feedback for a subscription. It records the tenant, the
 * subscription, the customer's email, a selected reason and a free-text reason. Each record gets a
 * fresh GUID string as its key and the UTC time of construction.
 */
using SSHManWeb.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBSubscriptionCancellationFeedback
    {
        /// <summary>
        /// Every new instance gets its own GUID string, so records built by either constructor get
        /// distinct keys unless a key is assigned afterwards.
        /// </summary>
        [Key]
        [JsonPropertyName("FeedbackID")]
        public string FeedbackID { get; set; } = Guid.NewGuid().ToString();

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("SubscriptionID")]
        public string SubscriptionID { get; set; } = string.Empty;

        [JsonPropertyName("CustomerEmail")]
        public string CustomerEmail { get; set; } = string.Empty;

        [JsonPropertyName("SelectedReason")]
        public string SelectedReason { get; set; } = string.Empty;

        [JsonPropertyName("TypedReason")]
        public string TypedReason { get; set; } = string.Empty;

        [JsonPropertyName("DateCreated")]
        public DateTimeOffset DateCreated { get; set; } = DateTimeOffset.UtcNow;

        public DBSubscriptionCancellationFeedback() { }

        /// <summary>
        /// Null arguments become empty strings, and a null feedback request leaves both reasons
        /// empty, so every string property is non-null after this constructor.
        /// </summary>
        public DBSubscriptionCancellationFeedback(string tenantID, string subscriptionID, string customerEmail, SubscriptionCancellationFeedbackRequest feedback)
        {
            TenantID = tenantID ?? string.Empty;
            SubscriptionID = subscriptionID ?? string.Empty;
            CustomerEmail = customerEmail ?? string.Empty;
            SelectedReason = feedback?.SelectedReason ?? string.Empty;
            TypedReason = feedback?.TypedReason ?? string.Empty;
        }
    }
}
