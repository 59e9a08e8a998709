using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// A IoT hub in an ARM resource list.
    /// </summary>
    public class IoTHubResultChild
    {
        /// <summary>The full resource id.</summary>
        [JsonProperty("id")]
        public string Id { get; set; } = string.Empty;
    }
}
