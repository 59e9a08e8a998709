using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models;

/// <summary>The signed-in user as read from the token claims.</summary>
public class UserInfoFromClaimsModel
{
    [JsonPropertyName("TenantId")]
    public string TenantId { get; set; } = string.Empty;
    [JsonPropertyName("UserGuid")]
    public string UserGuid { get; set; } = string.Empty;
    [JsonPropertyName("UserName")]
    public string UserName { get; set; } = string.Empty;
}
