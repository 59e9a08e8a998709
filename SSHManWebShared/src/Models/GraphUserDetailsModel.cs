using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models;

/// <summary>Contact details of a user read from Microsoft Graph.</summary>
public class GraphUserDetailsModel
{
    [JsonPropertyName("Email")]
    public string Email { get; set; } = string.Empty;
    [JsonPropertyName("FirstName")]
    public string FirstName { get; set; } = string.Empty;
    [JsonPropertyName("LastName")]
    public string LastName { get; set; } = string.Empty;
}
