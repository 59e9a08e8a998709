/*
 * Carries the identifiers and locations needed to request a new OCSP location as five strings that
 * default to empty and serialize under their own names. Only the implicit parameterless
 * constructor exists.
 */
using SSHManWeb.Shared.Services;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    ///  Used when creating a new ocsp location.
    /// </summary>

    public class OCSPLocationRequestModel
    {
        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; } = string.Empty;

        [JsonPropertyName("SubID")]
        public string SubID { get; set; } = string.Empty;

        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; } = string.Empty;

        [JsonPropertyName("Location")]
        public string Location { get; set; } = string.Empty;
    }
}
