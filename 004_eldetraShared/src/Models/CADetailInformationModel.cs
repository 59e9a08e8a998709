using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>The details of a CA as the portal shows and edits them.</summary>
public class CADetailInformationModel
{
    [JsonPropertyName("CAID")]
    public string CAID { get; set; } = string.Empty;
    [JsonPropertyName("SUBID")]
    public string SUBID { get; set; } = string.Empty;
    [JsonPropertyName("CAFriendlyName")]
    public string CAFriendlyName { get; set; } = string.Empty;
}
