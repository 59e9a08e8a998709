/*
 * Describes one administrative change to a subscription: who asked for it, which action, and the
 * old and new values as strings. Each change is keyed by a GUID string and stamped with the UTC
 * time of the request.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DbSubscriptionAdminChanges
    {
        [Key]
        [JsonPropertyName("RequestID")]
        public string RequestID { get; set; } = Guid.NewGuid().ToString();

        [JsonPropertyName("OldValues")]
        public string OldValues { get; set; } = string.Empty;

        [JsonPropertyName("NewValues")]
        public string NewValues { get; set; } = string.Empty;

        [JsonPropertyName("DateRequested")]
        public DateTime DateRequested { get; set; } = DateTime.UtcNow;

        public DbSubscriptionAdminChanges() { }
        /// <summary>
        /// Sets only the action. TenantID, SubscriptionID and Requester stay null until assigned,
        /// while the key, the timestamp and the value strings keep their defaults.
        /// </summary>
        public DbSubscriptionAdminChanges(string action)
        {
            Action = action;
        }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("SubscriptionID")]
        public string SubscriptionID { get; set; }

        [JsonPropertyName("Requester")]
        public string Requester { get; set; }

        [JsonPropertyName("Action")]
        public string Action { get; set; }
    }
}
