/*
 * The body of a CA create request; after the completeness checks, ValidateCACreateRequest checks
 * it field by field and stops at the first failure, so defaults such as a zero lifetime are
 * rejected.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A request to create a CA.</summary>
public class CACreateRequestModel
{
    /// <summary>
    /// Its SubscriptionID must be a GUID without whitespace.
    /// </summary>
    [JsonPropertyName("SelectedSub")]
    public SubscriptionInformationModel SelectedSub { get; set; } = new();
    [JsonPropertyName("CAFriendlyName")]
    public string CAFriendlyName { get; set; } = string.Empty;
    [JsonPropertyName("CAType")]
    public string CAType { get; set; } = string.Empty;
    [JsonPropertyName("CATier")]
    public string CATier { get; set; } = string.Empty;
    /// <summary>
    /// Must appear in AppConstants.AZUREREGIONS, as must every OCSPExtraLocations entry and the
    /// CALocation of each SecondaryLocations entry.
    /// </summary>
    [JsonPropertyName("CALocation")]
    public string CALocation { get; set; } = string.Empty;
    [JsonPropertyName("CAKeyType")]
    public string CAKeyType { get; set; } = string.Empty;
    [JsonPropertyName("CAHashing")]
    public string CAHashing { get; set; } = string.Empty;
    /// <summary>
    /// Counted in years and must be at least one.
    /// </summary>
    [JsonPropertyName("CALifeTime")]
    public int CALifeTime { get; set; }
    /// <summary>
    /// Must pass FormatCheckerService.IsEmail.
    /// </summary>
    [JsonPropertyName("NotificationEmail")]
    public string NotificationEmail { get; set; } = string.Empty;
    [JsonPropertyName("AutoRenew")]
    public bool AutoRenew { get; set; }
    [JsonPropertyName("AutoRenewPercentage")]
    public int AutoRenewPercentage { get; set; }
    /// <summary>
    /// Its data annotations are validated, and only the first error's message is returned.
    /// </summary>
    [JsonPropertyName("CAIssuerInformation")]
    public CAIssuerInformationModel CAIssuerInformation { get; set; } = new();
    [JsonPropertyName("CRLEnabled")]
    public bool CRLEnabled { get; set; }
    [JsonPropertyName("CRLLength")]
    public int CRLLength { get; set; }
    [JsonPropertyName("CRLOverlap")]
    public int CRLOverlap { get; set; }
    [JsonPropertyName("CRLCustomURL")]
    public string CRLCustomURL { get; set; } = string.Empty;
    [JsonPropertyName("OCSPEnabled")]
    public bool OCSPEnabled { get; set; }
    [JsonPropertyName("PathLength")]
    public int PathLength { get; set; }
    [JsonPropertyName("OCSPExtraLocations")]
    public List<string> OCSPExtraLocations { get; set; } = [];
    [JsonPropertyName("SecondaryLocations")]
    public List<SecondaryCALocationsRequestModel> SecondaryLocations { get; set; } = [];
    /// <summary>
    /// Each template goes through the shared template rules, and the result of the first failing
    /// template is returned.
    /// </summary>
    [JsonPropertyName("CATemplates")]
    public List<CACertTemplateReqModel> CATemplates { get; set; } = [];
}
