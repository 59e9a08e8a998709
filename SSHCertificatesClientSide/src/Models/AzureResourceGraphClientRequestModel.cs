using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// The body of an Azure Resource Graph query: {"subscriptions":[...],"query":"..."}.
    /// </summary>
    public class AzureResourceGraphClientRequestModel
    {
        [JsonProperty("subscriptions")]
        public List<string> Subscriptions { get; set; } = new List<string>();

        [JsonProperty("query")]
        public string Query { get; set; } = string.Empty;
    }
}
