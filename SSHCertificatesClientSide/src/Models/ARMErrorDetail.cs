using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// The "error" object of an ARM error body.
    /// </summary>
    public class ARMErrorDetail
    {
        [JsonProperty("message")]
        public string? Message { get; set; }
    }
}
