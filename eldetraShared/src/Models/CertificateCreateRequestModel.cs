/*
 * The base request for issuing a certificate, extended by CertificateCreateRequestV2Model, whose
 * template constructor fills CAID, TemplateID, ValidityInDays, SelectedLocation and SubjectName.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A request for a certificate.</summary>
public class CertificateCreateRequestModel
{
    [JsonPropertyName("CAID")]
    public string CAID { get; set; } = string.Empty;
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; } = string.Empty;
    [JsonPropertyName("SubjectName")]
    public string SubjectName { get; set; } = string.Empty;
    [JsonPropertyName("SelectedLocation")]
    public string SelectedLocation { get; set; } = string.Empty;
    /// <summary>
    /// That constructor leaves ResourceID, SecretName and the auto-renew fields at their defaults.
    /// </summary>
    [JsonPropertyName("ResourceID")]
    public string ResourceID { get; set; } = string.Empty;
    [JsonPropertyName("SecretName")]
    public string SecretName { get; set; } = string.Empty;
    /// <summary>
    /// The V2 template constructor sets this to the template's MaxCertLifeDays.
    /// </summary>
    [JsonPropertyName("ValidityInDays")]
    public int ValidityInDays { get; set; }
    [JsonPropertyName("AutoRenew")]
    public bool AutoRenew { get; set; }
    [JsonPropertyName("AutoRenewPercentage")]
    public int AutoRenewPercentage { get; set; }
}
