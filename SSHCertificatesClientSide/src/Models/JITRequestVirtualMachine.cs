using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// A virtual machine in a JIT initiate request.
    /// </summary>
    public class JITRequestVirtualMachine
    {
        /// <summary>The virtual machine's full resource id.</summary>
        [JsonProperty("id")]
        public string Id { get; set; } = string.Empty;

        [JsonProperty("ports")]
        public List<JITRequestPort> Ports { get; set; } = new List<JITRequestPort>();
    }
}
