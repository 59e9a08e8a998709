using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A stored guest profile of a self-service SCEP profile.</summary>
public class DBSelfServiceGuest
{
    [JsonPropertyName("CaID")]
    public string CaID { get; set; } = string.Empty;
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; } = string.Empty;
    [JsonPropertyName("ProfileID")]
    public string ProfileID { get; set; } = string.Empty;
}
