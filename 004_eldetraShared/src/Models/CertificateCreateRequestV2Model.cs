using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A request for a certificate with its subject alternative names, EKUs and key usages.</summary>
public class CertificateCreateRequestV2Model
{
    [JsonPropertyName("CAID")]
    public string CAID { get; set; } = string.Empty;
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; } = string.Empty;
    [JsonPropertyName("SubjectName")]
    public string SubjectName { get; set; } = string.Empty;
    [JsonPropertyName("SubjectAltNames")]
    public List<SubjectAltValue> SubjectAltNames { get; set; } = [];
    [JsonPropertyName("EKUs")]
    public List<string> EKUs { get; set; } = [];
    [JsonPropertyName("KeyUsages")]
    public List<string> KeyUsages { get; set; } = [];
    [JsonPropertyName("SelectedLocation")]
    public string SelectedLocation { get; set; } = string.Empty;
    [JsonPropertyName("ResourceID")]
    public string ResourceID { get; set; } = string.Empty;
    [JsonPropertyName("SecretName")]
    public string SecretName { get; set; } = string.Empty;
    [JsonPropertyName("ValidityInDays")]
    public int ValidityInDays { get; set; }
    [JsonPropertyName("AutoRenew")]
    public bool AutoRenew { get; set; }
    [JsonPropertyName("AutoRenewPercentage")]
    public int AutoRenewPercentage { get; set; }
    [JsonPropertyName("UploadFullChainToAkv")]
    public bool UploadFullChainToAkv { get; set; }
    [JsonPropertyName("CertificateTags")]
    public string CertificateTags { get; set; } = string.Empty;

    public CertificateCreateRequestV2Model()
    {
    }

    /// <summary>A request under the template for its CA, valid for the template's longest lifetime.</summary>
    public CertificateCreateRequestV2Model(TemplateDetailsModel template, string selectedLocation, string subjectName,
        List<SubjectAltValue> subjectAltNames, List<string> ekus, List<string> keyUsages)
    {
        CAID = template.CAID;
        TemplateID = template.TemplateID;
        ValidityInDays = template.MaxCertLifeDays;
        SelectedLocation = selectedLocation;
        SubjectName = subjectName;
        SubjectAltNames = subjectAltNames;
        EKUs = ekus;
        KeyUsages = keyUsages;
    }
}
