using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One ARM role assignment.
    /// </summary>
    public class ARMACLs
    {
        [JsonProperty("properties")]
        public ARMACLProperties Properties { get; set; } = new ARMACLProperties();
    }
}
