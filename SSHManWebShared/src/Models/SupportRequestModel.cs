/*
 * A support query with contact email, contact phone and whether a call is wanted.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models;

public class SupportRequestModel
{
    [JsonPropertyName("SupportQuery")]
    public string SupportQuery { get; set; } = string.Empty;
    [JsonPropertyName("ContactEmail")]
    public string ContactEmail { get; set; } = string.Empty;
    [JsonPropertyName("ContactPhone")]
    public string ContactPhone { get; set; } = string.Empty;
    /// <summary>
    /// The attribute fixes the wire key, so renaming the property leaves the JSON key unchanged.
    /// </summary>
    [JsonPropertyName("CallPrefered")]
    public bool CallPrefered { get; set; }
}
