using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list: {"value":[...],"nextLink":"..."}.
    /// </summary>
    public class ARMDeviceProvisioningResultModel
    {
        [JsonProperty("value")]
        public List<DPSResultChild> Value { get; set; } = new List<DPSResultChild>();

        [JsonProperty("nextLink")]
        public string? NextLink { get; set; }
    }
}
