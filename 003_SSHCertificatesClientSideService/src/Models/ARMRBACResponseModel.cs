using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list: {"value":[...],"nextLink":"..."}.
    /// </summary>
    public class ARMRBACResponseModel
    {
        [JsonProperty("value")]
        public List<ARMACLs> Value { get; set; } = new List<ARMACLs>();

        [JsonProperty("nextLink")]
        public string? NextLink { get; set; }
    }
}
