/*
 * Holds a subscription and its tenant together with a deletion date, keyed by subscription ID and
 * serialized under fixed JSON names.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBSubToBlock
    {
        [JsonPropertyName("TenantID")]
        [MaxLength(100)]
        public string TenantID { get; set; } = string.Empty;

        [Key]
        [JsonPropertyName("SubscriptionID")]
        [MaxLength(100)]
        public string SubscriptionID { get; set; } = string.Empty;

        /// <summary>
        /// The default is worked out once for each new instance: fifteen days after the current UTC
        /// time, unless a setter or the deserializer overwrites it.
        /// </summary>
        [JsonPropertyName("DateToBeDeleted")]
        [MaxLength(100)]
        public DateTimeOffset DateToBeDeleted { get; set; } = DateTimeOffset.UtcNow.AddDays(15);

        public DBSubToBlock() { }
        public DBSubToBlock(string subscriptionID, string tenantID)
        {
            this.TenantID = tenantID;
            this.SubscriptionID = subscriptionID;
        }
    }
}
