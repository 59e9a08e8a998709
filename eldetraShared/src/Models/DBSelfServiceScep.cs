/*
 * A stored self-service SCEP profile row that ties a policy to a CA, a template and a profile by
 * their IDs.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A stored self-service SCEP profile of a template.</summary>
public class DBSelfServiceScep
{
    /// <summary>
    /// Nullable despite its empty default, so a stored null reads back as null.
    /// </summary>
    [JsonPropertyName("TenantID")]
    public string? TenantID { get; set; } = string.Empty;
    [JsonPropertyName("CaID")]
    public string CaID { get; set; } = string.Empty;
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; } = string.Empty;
    [JsonPropertyName("ProfileID")]
    public string ProfileID { get; set; } = string.Empty;
    [JsonPropertyName("PolicyName")]
    public string PolicyName { get; set; } = string.Empty;
    [JsonPropertyName("DurationInDays")]
    public int DurationInDays { get; set; }
    /// <summary>
    /// Held as one string, not as a list.
    /// </summary>
    [JsonPropertyName("KeyUsages")]
    public string KeyUsages { get; set; } = string.Empty;
}
