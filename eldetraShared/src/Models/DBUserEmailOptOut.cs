/*
 * Records that a user, identified by tenant and object ID, has opted out of one notification type,
 * optionally limited to a domain.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBUserEmailOptOut
    {
        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("ObjectId")]
        public string ObjectId { get; set; } = string.Empty;

        [JsonPropertyName("DomainID")]
        public string DomainID { get; set; } = string.Empty;

        [JsonPropertyName("NotificationType")]
        public NotificationTypeEnum NotificationType { get; set; }

        public DBUserEmailOptOut() { }

        /// <summary>
        /// A null or empty domain is stored as an empty string, so DomainID is never null after
        /// this constructor; TenantID and ObjectId are taken as given.
        /// </summary>
        public DBUserEmailOptOut(string tenantID, string objectId, string domainID, NotificationTypeEnum notificationType)
        {
            this.TenantID = tenantID;
            this.ObjectId = objectId;
            this.DomainID = string.IsNullOrEmpty(domainID) ? "" : domainID;
            this.NotificationType = notificationType;
        }
    }
}
