/*
 * Summarizes a subscription's name, ID, support type, BYOK and BYOCA flags and key vault
 * locations, built either from bare identifiers or from a stored subscription record with its key
 * usage rows.
 */
using SSHManWeb.Shared.Models;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class SubscriptionInformationModel
{
    // If building out this object, please specify name AND ID. 
    [JsonPropertyName("SubscriptionName")]
    public string SubscriptionName { get; set; } = string.Empty;
    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; } = string.Empty;
    [JsonPropertyName("SupportType")]
    public int SupportType { get; set; }
    [JsonPropertyName("BYOK")]
    public bool BYOK { get; set; }
    [JsonPropertyName("BYOCA")]
    public bool BYOCA { get; set; }
    [JsonPropertyName("Locations")]
    public List<AKVModel> Locations { get; set; } = new List<AKVModel>();

    public SubscriptionInformationModel() { }

    public SubscriptionInformationModel(string subID, string subName, int supportType)
    {
        SubscriptionID = subID;
        SubscriptionName = subName;
        SupportType = supportType;
        BYOK = false;
        BYOCA = false;
    }

    /// <summary>
    /// BYOCA is always true here; Locations is filled from byokKeys only when the record uses its
    /// own key vaults, otherwise it stays empty even if rows are passed.
    /// </summary>
    public SubscriptionInformationModel(DbSubscriptionAdminInfoModel dbSubscriptionAdminInfo, List<DBAKVUsageModel> byokKeys)
    {
        SubscriptionID = dbSubscriptionAdminInfo.SubscriptionID;
        SubscriptionName = dbSubscriptionAdminInfo.FriendlyName;
        BYOK = dbSubscriptionAdminInfo.UsesOwnKeyVaults();
        BYOCA = true;
        SupportType = dbSubscriptionAdminInfo.SupportType;
        if (BYOK)
        {
            foreach (var key in byokKeys)
            {
                this.Locations.Add(new AKVModel() { VaultLocation = key.VaultLocation, VaultVaultName = key.VaultName });
            }
        }
    }

    /// <summary>
    /// The ID doubles as the name and SupportType is fixed at 2; BYOCA keeps its default of false.
    /// </summary>
    public SubscriptionInformationModel(string subID)
    {
        SubscriptionID = subID;
        SubscriptionName = subID;
        BYOK = false;
        SupportType = 2;
    }
}
