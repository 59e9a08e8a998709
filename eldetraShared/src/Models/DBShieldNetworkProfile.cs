using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A stored Shield Wi-Fi network policy.</summary>
public class DBShieldNetworkProfile
{
    [JsonPropertyName("PolicyID")]
    public string PolicyID { get; set; } = string.Empty;
    [JsonPropertyName("PolicyName")]
    public string PolicyName { get; set; } = string.Empty;
    [JsonPropertyName("SSID")]
    public string SSID { get; set; } = string.Empty;
    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; } = string.Empty;
    [JsonPropertyName("HiddenSSID")]
    public bool HiddenSSID { get; set; }
    [JsonPropertyName("ConnectAutomatically")]
    public bool ConnectAutomatically { get; set; } = true;
    [JsonPropertyName("SecurityType")]
    public string SecurityType { get; set; } = "WPA3 Enterprise";

    /// <summary>
    /// "WPA2 Enterprise" when stored so; any other value gives "WPA3 Enterprise", as the Wi-Fi
    /// profile builders read it.
    /// </summary>
    public string GetSecurityType()
    {
        return SecurityType == "WPA2 Enterprise" ? "WPA2 Enterprise" : "WPA3 Enterprise";
    }
}
