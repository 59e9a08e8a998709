/*
 * A stored Shield subscription record with its tenant, status flags, support plan and SIEM
 * connection settings.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A stored Shield subscription.</summary>
public class DBShieldSubModel
{
    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; } = string.Empty;
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; } = string.Empty;
    [JsonPropertyName("FriendlyName")]
    public string FriendlyName { get; set; } = string.Empty;
    /// <summary>
    /// Active and Deleted are separate flags, and a new object has both false.
    /// </summary>
    [JsonPropertyName("Active")]
    public bool Active { get; set; }
    [JsonPropertyName("Deleted")]
    public bool Deleted { get; set; }
    /// <summary>
    /// Defaults to 0 when the JSON omits it.
    /// </summary>
    [JsonPropertyName("SupportPlan")]
    public int SupportPlan { get; set; }
    /// <summary>
    /// A new object has SIEMConnected false and every SIEM text field empty.
    /// </summary>
    [JsonPropertyName("SIEMConnected")]
    public bool SIEMConnected { get; set; }
    [JsonPropertyName("SIEMID")]
    public string SIEMID { get; set; } = string.Empty;
    [JsonPropertyName("SIEMKeyLocation")]
    public string SIEMKeyLocation { get; set; } = string.Empty;
    [JsonPropertyName("SIEMURL")]
    public string SIEMURL { get; set; } = string.Empty;
    [JsonPropertyName("SIEMType")]
    public string SIEMType { get; set; } = string.Empty;
    [JsonPropertyName("SIEMTopic")]
    public string SIEMTopic { get; set; } = string.Empty;
}
