using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list: {"value":[...],"nextLink":"..."}.
    /// </summary>
    public class ARMAKVResultModel
    {
        [JsonProperty("value")]
        public List<AKVResultChild> Value { get; set; } = new List<AKVResultChild>();

        [JsonProperty("nextLink")]
        public string? NextLink { get; set; }
    }
}
