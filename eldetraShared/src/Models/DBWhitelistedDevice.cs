/*
 * Identifies a device by serial number under a tenant, subscription and CA. The tenant,
 * subscription and CA IDs are copied from a CA model, and a friendly name can optionally be added.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBWhitelistedDevice
    {
        public DBWhitelistedDevice() { }

        /// <summary>
        /// SubscriptionID comes from the CA model's SubID property; FriendlyName stays null here.
        /// </summary>
        public DBWhitelistedDevice(DBCAModel caModel, string serialNumber)
        {
            this.TenantID = caModel.TenantID;
            this.SubscriptionID = caModel.SubID;
            this.CAID = caModel.CAID;
            this.SerialNumber = serialNumber;
        }

        /// <summary>
        /// Runs the two-argument constructor first, then sets the friendly name.
        /// </summary>
        public DBWhitelistedDevice(DBCAModel caModel, string serialNumber, string friendlyName) : this(caModel, serialNumber)
        {
            this.FriendlyName = friendlyName;
        }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("SubscriptionID")]
        public string SubscriptionID { get; set; }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("SerialNumber")]
        public string SerialNumber { get; set; }

        [JsonPropertyName("FriendlyName")]
        public string FriendlyName { get; set; }
    }
}
