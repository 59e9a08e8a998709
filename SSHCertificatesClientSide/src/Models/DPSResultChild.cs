using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// A device-provisioning service in an ARM resource list.
    /// </summary>
    public class DPSResultChild
    {
        /// <summary>The full resource id.</summary>
        [JsonProperty("id")]
        public string Id { get; set; } = string.Empty;
    }
}
