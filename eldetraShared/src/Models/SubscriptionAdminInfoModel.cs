/*
 * Holds the admin view of a subscription, filled either from a stored database record, which marks
 * it as existing, or from a SaaSSubSubscription, whose purchaser becomes the sole owner. The
 * record-based constructor also copies SIEM settings, and fills SIEMKey from the record's key
 * location only when the record passes IsNewLogAnalyticsSiem. That method checks, in order, the
 * connection flag and type, blank values, the workspace path shape of SIEMID, and whether SIEMKey
 * names a listed Azure region.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models;

public class SubscriptionAdminInfoModel 
{
    [JsonPropertyName("PlanName")]
    public string PlanName { get; set; } = string.Empty;

    [JsonPropertyName("MSPTenantID")]
    public string? MSPTenantID { get; set; } = string.Empty;

    [JsonPropertyName("KeyLocation")]
    public string KeyLocation { get; set; } = string.Empty;

    [JsonPropertyName("BYOKKeys")]
    public List<AKVModel> BYOKKeys { get; set; } = new List<AKVModel>();

    /// <summary>
    /// RequiredAttribute only rejects a null value here, so an empty Owners list still passes
    /// validation.
    /// </summary>
    [Required]
    [JsonPropertyName("Owners")]
    public List<AADObjectModel> Owners { get; set; } = new List<AADObjectModel>();


    [JsonPropertyName("SIEMID")]
    public string SIEMID { get; set; } = string.Empty;

    [JsonPropertyName("SIEMKey")]
    public string SIEMKey { get; set; } = string.Empty;

    [JsonPropertyName("SIEMURL")]
    public string SIEMURL { get; set; } = string.Empty;

    [JsonPropertyName("SIEMTopic")]
    public string SIEMTopic { get; set; } = string.Empty;

    [JsonPropertyName("SIEMType")]
    public string SIEMType { get; set; } = "Sentinel";

    public SubscriptionAdminInfoModel() { }

    /// <summary>
    /// Exists is set to true because the data comes from a stored record; BYOK and
    /// CanUseOwnKeyVaults come from the record's own methods, and a null MSP tenant becomes an
    /// empty string.
    /// </summary>
    public SubscriptionAdminInfoModel(DbSubscriptionAdminInfoModel sub, List<AADObjectModel> owners)
    {
        TenantID = sub.TenantID;
        SubscriptionID = sub.SubscriptionID;
        PlanName = sub.PlanName;
        BYOK = sub.UsesOwnKeyVaults();
        CanUseOwnKeyVaults = sub.CanUseOwnKeyVaults();
        Exists = true;
        KeyLocation = sub.KeyLocation;
        FriendlyName = sub.FriendlyName;
        IsActive = sub.IsActive;
        AzBilling = sub.AzBilling;
        Owners = owners;
        SIEMConnected = sub.SIEMConnected;
        SIEMID = sub.SIEMID;
        SIEMType = sub.SIEMType;
        SIEMURL = sub.SIEMURL;
        SIEMTopic = sub.SIEMTopic;
        MSPManaged = sub.MSPManaged;
        MSPTenantID = sub.MSPTenantID ?? string.Empty;        
        if (sub.IsNewLogAnalyticsSiem())
            SIEMKey = sub.SIEMKeyLocation;
    }

    /// <summary>
    /// BYOK is off, keys go to defaultLocation and AzBilling is set; Exists, CanUseOwnKeyVaults and
    /// every SIEM field keep their defaults, so Exists stays false.
    /// </summary>
    public SubscriptionAdminInfoModel(SaaSSubSubscription saaSSub, string defaultLocation)
    {
        TenantID = saaSSub.purchaser.tenantId;
        SubscriptionID = saaSSub.id;
        PlanName = saaSSub.planId;
        BYOK = false;
        KeyLocation = defaultLocation;
        FriendlyName = saaSSub.name;
        // The comparison ignores case, so "subscribed" also counts as active; any other status
        // leaves IsActive false.
        IsActive = saaSSub.saasSubscriptionStatus.Equals("Subscribed", System.StringComparison.InvariantCultureIgnoreCase);
        AzBilling = true;
        Owners.Add(new AADObjectModel(saaSSub.purchaser.objectId, saaSSub.purchaser.emailId, "User"));
    }

    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }

    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; }

    [JsonPropertyName("BYOK")]
    public bool BYOK { get; set; }

    [JsonPropertyName("Exists")]
    public bool Exists { get; set; } // Subscription can exist in Azure, but not exist in eldeTra. If that's the case make sure to create it in eldeTra first!!!

    [JsonPropertyName("CanUseOwnKeyVaults")]
    public bool CanUseOwnKeyVaults { get; set; }

    [Required(ErrorMessage = "Please enter a name for your subscription.")]
    [JsonPropertyName("FriendlyName")]
    public string FriendlyName { get; set; } // Friendly name for the subscription
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
    [JsonPropertyName("AzBilling")]
    public bool AzBilling { get; set; }
    [JsonPropertyName("SIEMConnected")]
    public bool SIEMConnected { get; set; }
    [JsonPropertyName("MSPManaged")]
    public bool MSPManaged { get; set; }

    [JsonPropertyName("TrialExpiryDate")]
    public DateTimeOffset? TrialExpiryDate { get; set; }

    [JsonPropertyName("GaClientId")]
    public string? GaClientId { get; set; }

    [JsonPropertyName("GaSessionId")]
    public string? GaSessionId { get; set; }

    public bool IsNewLogAnalyticsSiem()
    {
        if (!SIEMConnected || SIEMType != "Sentinel")
            return false;

        if (string.IsNullOrWhiteSpace(SIEMID) || string.IsNullOrWhiteSpace(SIEMKey))
            return false;

        // The path may sit anywhere in SIEMID, the leading slash is optional and case is ignored.
        // Example: "/subscriptions/s1/resourceGroups/rg1/providers/p/workspaces/ws1" passes, while
        // a path lacking a workspaces segment fails.
        var siemIdRegexOk = Regex.Match(SIEMID, @"\/?subscriptions\/(?<subscriptionId>[^\/]+)\/resourceGroups\/(?<resourceGroup>[^\/]+)\/providers\/[^\/]+\/workspaces\/(?<workspace>[^\/]+)", RegexOptions.IgnoreCase).Success;
        if (!siemIdRegexOk)
            return false;

        // Blank keys were already rejected above, so this membership test only sees non-blank
        // values.
        return AppConstants.AZUREREGIONS.Contains(SIEMKey);
    }
}
