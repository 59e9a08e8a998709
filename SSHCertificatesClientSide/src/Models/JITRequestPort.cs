using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// A port to open in a JIT initiate request, until EndTimeUtc.
    /// </summary>
    public class JITRequestPort
    {
        [JsonProperty("number")]
        public int Number { get; set; }

        [JsonProperty("endTimeUtc")]
        public DateTimeOffset EndTimeUtc { get; set; }

        /// <summary>The source address allowed in; when left out ARM uses the caller's address.</summary>
        [JsonProperty("allowedSourceAddressPrefix", NullValueHandling = NullValueHandling.Ignore)]
        public string? AllowedSourceAddressPrefix { get; set; }
    }
}
