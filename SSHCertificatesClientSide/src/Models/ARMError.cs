/*
 * Maps ARM's error body and lifts its inner message to the top.
 */
using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// ARM's error body: {"error":{"code":"...","message":"..."}}.
    /// </summary>
    public class ARMError
    {
        [JsonProperty("error")]
        public ARMErrorDetail? Error { get; set; }

        /// <summary>
        /// Null when no error object was read; JsonIgnore keeps this derived value out of output.
        /// </summary>
        [JsonIgnore]
        public string? Message => Error?.Message;
    }
}
