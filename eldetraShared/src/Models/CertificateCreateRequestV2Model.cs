using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A request for a certificate with its subject alternative names, EKUs and key usages.</summary>
public class CertificateCreateRequestV2Model : CertificateCreateRequestModel
{
    [JsonPropertyName("SubjectAltNames")]
    public List<SubjectAltValue> SubjectAltNames { get; set; } = [];
    [JsonPropertyName("EKUs")]
    public List<string> EKUs { get; set; } = [];
    [JsonPropertyName("KeyUsages")]
    public List<string> KeyUsages { get; set; } = [];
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
