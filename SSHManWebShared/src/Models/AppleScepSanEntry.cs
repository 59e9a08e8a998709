/*
 * One subject alternative name for an Apple SCEP profile: its kind and its text value.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models
{
    public class AppleScepSanEntry
    {
        [JsonPropertyName("SanType")]
        public AppleScepSanType SanType { get; set; }

        [JsonPropertyName("Value")]
        public string Value { get; set; } = string.Empty;
    }
}
