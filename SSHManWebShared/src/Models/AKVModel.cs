using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models;

/// <summary>A key vault of a subscription: its region and its name.</summary>
public class AKVModel
{
    [JsonPropertyName("VaultLocation")]
    public string VaultLocation { get; set; } = string.Empty;
    [JsonPropertyName("VaultVaultName")]
    public string VaultVaultName { get; set; } = string.Empty;
}
