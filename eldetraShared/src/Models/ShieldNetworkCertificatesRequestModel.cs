using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Requests one page of a Shield CA's network certificates; the page size is fixed.
    /// </summary>
    public class ShieldNetworkCertificatesRequestModel
    {
        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("PageNumber")]
        public int PageNumber { get; set; }
    }
}
