using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One item of an ARM list of subscriptions or resource groups.
    /// </summary>
    public class SubscriptionValue
    {
        /// <summary>The full resource id, e.g. "/subscriptions/{guid}".</summary>
        [JsonProperty("id")]
        public string Id { get; set; } = string.Empty;
    }
}
