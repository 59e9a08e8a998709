/*
 * Records one IP address tied to a tenant, CA and subscription, with JSON names matching the
 * properties; the four-argument constructor fills every field and does no validation of the IP
 * string.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCARestrictedIPModel
    {
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }

        [JsonPropertyName("SubID")]
        public string? SubID { get; set; }

        [JsonPropertyName("IP")]
        public string? IP { get; set; }

        public DBCARestrictedIPModel()
        {
        }

        public DBCARestrictedIPModel(string tenantID, string caID, string subID, string ip)
        {
            TenantID = tenantID;
            CAID = caID;
            SubID = subID;
            IP =  ip;
        }
    }
}
