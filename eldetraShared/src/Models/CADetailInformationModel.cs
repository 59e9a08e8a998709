/*
 * CA settings as the portal reads and saves them; ValidateEstBootstrapSettings checks the EST
 * bootstrap part of them.
 */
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
    [JsonPropertyName("NotificationEmail")]
    public string NotificationEmail { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to DefaultOn when the JSON omits it.
    /// </summary>
    [JsonPropertyName("CAEmailPreference")]
    public CAEmailPreferenceEnum CAEmailPreference { get; set; } = CAEmailPreferenceEnum.DefaultOn;
    [JsonPropertyName("ExpiryEmailDailyStartDay")]
    public int ExpiryEmailDailyStartDay { get; set; } = 15;
    /// <summary>
    /// Has no initializer, so an omitted value takes the enum's zero value.
    /// </summary>
    [JsonPropertyName("IpRestrictionMode")]
    public IpRestrictionMode IpRestrictionMode { get; set; }
    [JsonPropertyName("RestrictedIPs")]
    public List<string> RestrictedIPs { get; set; } = [];
    /// <summary>
    /// Must be a defined enum value, so a number outside the enum fails validation.
    /// </summary>
    [JsonPropertyName("EstBootstrapMode")]
    public EstBootstrapMode EstBootstrapMode { get; set; } = EstBootstrapMode.AllowList;
    /// <summary>
    /// Each trust needs a defined TrustType and a non-blank TrustedValue, and the first bad trust
    /// stops validation.
    /// </summary>
    [JsonPropertyName("EstBootstrapTrusts")]
    public List<EstBootstrapTrustModel> EstBootstrapTrusts { get; set; } = [];
}
