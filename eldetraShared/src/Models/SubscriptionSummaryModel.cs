/*
 * Carries one subscription's summary: identity, plan, status flags, support type, CA and
 * certificate counts, and billed CA rows. The database constructor fills only the identity and
 * status fields; FirstMonth, the three counts and BilledCAs keep their defaults of false, zero and
 * an empty list.
 */
using SSHManWeb.Shared.Models;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class SubscriptionSummaryModel
{
    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; }
    [JsonPropertyName("SubscriptionName")]
    public string SubscriptionName { get; set; }
    [JsonPropertyName("OwnerName")]
    public string? OwnerName { get; set; }
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("PlanName")]
    public string PlanName { get; set; }
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
    [JsonPropertyName("AzBilling")]
    public bool AzBilling { get; set; }
    [JsonPropertyName("Deleted")]
    public bool Deleted { get; set; }
    [JsonPropertyName("SupportType")]
    public int SupportType { get; set; }
    [JsonPropertyName("SIEMConnected")]
    public bool SIEMConnected { get; set; }
    [JsonPropertyName("FirstMonth")]
    public bool FirstMonth { get; set; }
    [JsonPropertyName("RootCAs")]
    public int RootCAs { get; set; }
    [JsonPropertyName("SubCAs")]
    public int SubCAs { get; set; }
    [JsonPropertyName("Certs")]
    public int Certs { get; set; }
    /// <summary>
    /// Starts as an empty list, so adding rows needs no null check.
    /// </summary>
    [JsonPropertyName("BilledCAs")]
    public List<DBCAbillingModel> BilledCAs { get; set; } = new List<DBCAbillingModel>();

    public SubscriptionSummaryModel() { }

    /// <summary>
    /// owner may be null, in which case OwnerName stays null rather than becoming an empty string.
    /// </summary>
    public SubscriptionSummaryModel(DbSubscriptionAdminInfoModel dbSubscription, DbSubscriptionOwnersModel owner)
    {
        SubscriptionID = dbSubscription.SubscriptionID;
        SubscriptionName = dbSubscription.FriendlyName;
        TenantID = dbSubscription.TenantID;
        PlanName = dbSubscription.PlanName;
        IsActive = dbSubscription.IsActive;
        AzBilling = dbSubscription.AzBilling;
        Deleted = dbSubscription.Deleted;
        SupportType = dbSubscription.SupportType;
        SIEMConnected = dbSubscription.SIEMConnected;
        if (owner != null)
            OwnerName = owner.ObjectFriendlyName;
    }
}
