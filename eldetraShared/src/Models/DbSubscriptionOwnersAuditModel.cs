/*
 * Audit snapshot of one subscription owner. It copies an owner record and adds a request ID and a
 * Previous flag, matching how subscription settings are snapshotted.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DbSubscriptionOwnersAuditModel
    {
        [JsonPropertyName("ObjectFriendlyName")]
        public string ObjectFriendlyName { get; set; } = string.Empty;

        public DbSubscriptionOwnersAuditModel() { }

        /// <summary>
        /// Copies all five owner fields and adds the request ID and flag given by the caller.
        /// </summary>
        public DbSubscriptionOwnersAuditModel(DbSubscriptionOwnersModel owner, string requestID, bool previous)
        {
            this.RequestID = requestID;
            this.TenantID = owner.TenantID;
            this.SubscriptionID = owner.SubscriptionID;
            this.ObjectID = owner.ObjectID;
            this.ObjectFriendlyName = owner.ObjectFriendlyName;
            this.ObjectType = owner.ObjectType;
            this.Previous = previous;
        }

        /// <summary>
        /// Has no default, so an instance from the parameterless constructor leaves it null until
        /// it is set.
        /// </summary>
        [JsonPropertyName("RequestID")]
        public string RequestID { get; set; }

        [JsonPropertyName("SubscriptionID")]
        public string? SubscriptionID { get; set; }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("ObjectID")]
        public string ObjectID { get; set; }

        [JsonPropertyName("ObjectType")]
        public string ObjectType { get; set; }

        [JsonPropertyName("Previous")]
        public bool Previous { get; set; }
    }
}
