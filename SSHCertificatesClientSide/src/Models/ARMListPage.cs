using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list: {"value":[...],"nextLink":"..."}.
    /// </summary>
    public class ARMListPage<T>
    {
        [JsonProperty("value")]
        public List<T> Value { get; set; } = new List<T>();

        [JsonProperty("nextLink")]
        public string? NextLink { get; set; }
    }
}
