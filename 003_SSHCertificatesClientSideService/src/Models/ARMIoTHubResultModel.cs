using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list: {"value":[...],"nextLink":"..."}.
    /// </summary>
    public class ARMIoTHubResultModel
    {
        [JsonProperty("value")]
        public List<IoTHubResultChild> Value { get; set; } = new List<IoTHubResultChild>();

        [JsonProperty("nextLink")]
        public string? NextLink { get; set; }
    }
}
