using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// The body of ARM's JIT network access initiate call: the virtual machines and ports to open.
    /// </summary>
    public class JITRequestModel
    {
        [JsonProperty("virtualMachines")]
        public List<JITRequestVirtualMachine> VirtualMachines { get; set; } = new List<JITRequestVirtualMachine>();
    }
}
