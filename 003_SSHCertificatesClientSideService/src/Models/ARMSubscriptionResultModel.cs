using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list: {"value":[...],"nextLink":"..."}.
    /// </summary>
    public class ARMSubscriptionResultModel
    {
        [JsonProperty("value")]
        public List<SubscriptionValue> Value { get; set; } = new List<SubscriptionValue>();

        [JsonProperty("nextLink")]
        public string? NextLink { get; set; }
    }
}
