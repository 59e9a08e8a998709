using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// A key vault in an ARM resource list.
    /// </summary>
    public class AKVResultChild
    {
        /// <summary>The full resource id.</summary>
        [JsonProperty("id")]
        public string Id { get; set; } = string.Empty;
    }
}
