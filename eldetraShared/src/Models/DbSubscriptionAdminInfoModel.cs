/*
 * Stores a subscription's settings: plan, key location and the BYOK flag, activity, billing and
 * deletion flags, support level, SIEM connection details, and shield and MSP ownership. Several
 * constructors build it from an earlier admin-info model, a shield subscription or another
 * instance, and each sets the billing, activity and support flags in its own way. The methods work
 * out capabilities from these fields. One checks whether the SIEM settings name a Log Analytics
 * workspace in a listed region. The others check whether own key vaults may apply or do apply,
 * which depends on SupportType, ShieldSub and BYOK together.
 */
using SSHManWeb.Shared.Models;
using System.Text.RegularExpressions;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{

    public class DbSubscriptionAdminInfoModel
    {
        [JsonPropertyName("SIEMID")]
        public string SIEMID { get; set; } = string.Empty;

        [JsonPropertyName("SIEMKeyLocation")]
        public string SIEMKeyLocation { get; set; } = string.Empty;

        [JsonPropertyName("SIEMURL")]
        public string SIEMURL { get; set; } = string.Empty;

        [JsonPropertyName("SIEMTopic")]
        public string SIEMTopic { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to Sentinel, the only type IsNewLogAnalyticsSiem accepts.
        /// </summary>
        [JsonPropertyName("SIEMType")]
        public string SIEMType { get; set; } = "Sentinel";

        [JsonPropertyName("ShieldInstanceOwner")]
        public string ShieldInstanceOwner { get; set; } = string.Empty;

        [JsonPropertyName("MSPTenantID")]
        public string MSPTenantID { get; set; } = string.Empty;

        public DbSubscriptionAdminInfoModel() { }

        /// <summary>
        /// Subscription ID, plan name and tenant come from the arguments and claims; only the key
        /// location and friendly name are carried over from oldTenantInfo. AzBilling is forced to
        /// false, and the SIEM, shield and MSP fields keep their defaults.
        /// </summary>
        public DbSubscriptionAdminInfoModel(SubscriptionAdminInfoModel oldTenantInfo, UserInfoFromClaimsModel userClaimInfo, string planName, string subID, bool isActive, int supportLevel, bool byok)
        {
            this.SubscriptionID = subID;
            this.TenantID = userClaimInfo.TenantId;
            this.PlanName = planName;
            this.BYOK = byok;
            this.KeyLocation = oldTenantInfo.KeyLocation;
            this.FriendlyName = oldTenantInfo.FriendlyName;
            this.IsActive = isActive;
            this.AzBilling = false;
            this.SupportType = supportLevel;
        }

        /// <summary>
        /// Everything except the tenant comes from oldTenantInfo. The result is always active with
        /// SupportType 0, so CanUseOwnKeyVaults and UsesOwnKeyVaults return false for it whatever
        /// byok is.
        /// </summary>
        public DbSubscriptionAdminInfoModel(SubscriptionAdminInfoModel oldTenantInfo, string tenantID, bool byok)
        {
            this.SubscriptionID = oldTenantInfo.SubscriptionID;
            this.TenantID = tenantID;
            this.PlanName = oldTenantInfo.PlanName;
            this.BYOK = byok;
            this.KeyLocation = oldTenantInfo.KeyLocation;
            this.FriendlyName = oldTenantInfo.FriendlyName;
            this.IsActive = true;
            this.AzBilling = false;
            this.SupportType = 0;
        }

        /// <summary>
        /// Keeps the old tenant, plan and active state, but sets AzBilling to true and takes the
        /// support type from the caller.
        /// </summary>
        public DbSubscriptionAdminInfoModel(SubscriptionAdminInfoModel oldTenantInfo, bool byok, int supportType)
        {
            this.SubscriptionID = oldTenantInfo.SubscriptionID;
            this.TenantID = oldTenantInfo.TenantID;
            this.PlanName = oldTenantInfo.PlanName;
            this.BYOK = byok;
            this.KeyLocation = oldTenantInfo.KeyLocation;
            this.FriendlyName = oldTenantInfo.FriendlyName;
            this.IsActive = oldTenantInfo.IsActive;
            this.AzBilling = true;
            this.SupportType = supportType;
        }

        /// <summary>
        /// Copies all twenty properties, so later changes to the copy's properties leave the source
        /// unchanged.
        /// </summary>
        public DbSubscriptionAdminInfoModel(DbSubscriptionAdminInfoModel dbSubscriptionAdminInfoModel)
        {
            this.SubscriptionID = dbSubscriptionAdminInfoModel.SubscriptionID;
            this.TenantID = dbSubscriptionAdminInfoModel.TenantID;
            this.PlanName = dbSubscriptionAdminInfoModel.PlanName;
            this.BYOK = dbSubscriptionAdminInfoModel.BYOK;
            this.KeyLocation = dbSubscriptionAdminInfoModel.KeyLocation;
            this.FriendlyName = dbSubscriptionAdminInfoModel.FriendlyName;
            this.IsActive = dbSubscriptionAdminInfoModel.IsActive;
            this.AzBilling = dbSubscriptionAdminInfoModel.AzBilling;
            this.Deleted = dbSubscriptionAdminInfoModel.Deleted;
            this.SupportType = dbSubscriptionAdminInfoModel.SupportType;
            this.SIEMConnected = dbSubscriptionAdminInfoModel.SIEMConnected;
            this.SIEMID = dbSubscriptionAdminInfoModel.SIEMID;
            this.SIEMKeyLocation = dbSubscriptionAdminInfoModel.SIEMKeyLocation;
            this.SIEMURL = dbSubscriptionAdminInfoModel.SIEMURL;
            this.SIEMType = dbSubscriptionAdminInfoModel.SIEMType;
            this.SIEMTopic = dbSubscriptionAdminInfoModel.SIEMTopic;
            this.ShieldSub = dbSubscriptionAdminInfoModel.ShieldSub;
            this.ShieldInstanceOwner = dbSubscriptionAdminInfoModel.ShieldInstanceOwner;
            this.MSPManaged = dbSubscriptionAdminInfoModel.MSPManaged;
            this.MSPTenantID = dbSubscriptionAdminInfoModel.MSPTenantID;
        }

        /// <summary>
        /// Both the plan name and the friendly name take the shield subscription's friendly name.
        /// KeyLocation is the first entry of AppConstants.AZUREREGIONS and BYOK is false. ShieldSub
        /// is set to true, so CanUseOwnKeyVaults returns false whatever the support plan; the MSP
        /// fields keep their defaults.
        /// </summary>
        public DbSubscriptionAdminInfoModel(DBShieldSubModel shieldSub, string subjectName)
        {
            SubscriptionID = shieldSub.SubscriptionID;
            TenantID = shieldSub.TenantID;
            PlanName = shieldSub.FriendlyName;
            BYOK = false;
            KeyLocation = AppConstants.AZUREREGIONS[0];
            FriendlyName = shieldSub.FriendlyName;
            IsActive = shieldSub.Active;
            AzBilling = false;
            Deleted = shieldSub.Deleted;
            SupportType = shieldSub.SupportPlan;
            SIEMConnected = shieldSub.SIEMConnected;
            SIEMID = shieldSub.SIEMID;
            SIEMKeyLocation = shieldSub.SIEMKeyLocation;
            SIEMURL = shieldSub.SIEMURL;
            SIEMType = shieldSub.SIEMType;
            SIEMTopic = shieldSub.SIEMTopic;
            ShieldSub = true;
            ShieldInstanceOwner = subjectName;
        }

        [JsonPropertyName("SubscriptionID")]
        public string SubscriptionID { get; set; }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("PlanName")]
        public string PlanName { get; set; }

        [JsonPropertyName("BYOK")]
        public bool BYOK { get; set; }

        [JsonPropertyName("KeyLocation")]
        public string KeyLocation { get; set; }

        [JsonPropertyName("FriendlyName")]
        public string FriendlyName { get; set; }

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
        /// <summary>
        /// Runs its checks in order: a connected SIEM whose type equals "Sentinel" exactly, case
        /// included; a non-blank ID and key location; an ID matching the workspace path pattern;
        /// and finally a key location listed in AppConstants.AZUREREGIONS. The first check that
        /// fails returns false.
        /// </summary>
        public bool IsNewLogAnalyticsSiem()
        {
            if (!SIEMConnected || SIEMType != "Sentinel")
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(SIEMID) || string.IsNullOrWhiteSpace(SIEMKeyLocation))
            {
                return false;
            }

            // Expects the segments subscriptions/{id}/resourceGroups/{group}/providers/{one
            // segment}/workspaces/{name}, compared case-insensitively, with an optional leading
            // slash. The pattern is not anchored, so extra text before or after still matches. For
            // example,
            // /subscriptions/abc/resourceGroups/rg/providers/Microsoft.OperationalInsights/workspaces/ws
            // passes, but a path without the resourceGroups segment fails.
            var logAnalyticsWorkspacePattern = "\\/?subscriptions\\/(?<subscriptionId>[^\\/]+)\\/resourceGroups\\/(?<resourceGroup>[^\\/]+)\\/providers\\/[^\\/]+\\/workspaces\\/(?<workspace>[^\\/]+)";
            if (!Regex.Match(SIEMID, logAnalyticsWorkspacePattern, RegexOptions.IgnoreCase).Success)
            {
                return false;
            }
            // A key location missing from the region list makes the result false even when the ID
            // matches.
            return AppConstants.AZUREREGIONS.Contains(SIEMKeyLocation);
        }

        public bool CanUseOwnKeyVaults()
        {
            return CanSupportTypeUseOwnKeyVaults(SupportType, ShieldSub);
        }

        /// <summary>
        /// Static, so it works on a bare support type and shield flag; CanUseOwnKeyVaults passes
        /// this object's values. For example, supportType 2 with isShieldSubscription false gives
        /// true, while 1, or any value with a shield subscription, gives false.
        /// </summary>
        public static bool CanSupportTypeUseOwnKeyVaults(int supportType, bool isShieldSubscription)
        {
            return supportType >= 2 && !isShieldSubscription;
        }

        /// <summary>
        /// True only when BYOK is set and CanUseOwnKeyVaults allows it, so BYOK on a shield
        /// subscription, or with SupportType below 2, still gives false.
        /// </summary>
        public bool UsesOwnKeyVaults()
        {
            return BYOK && CanUseOwnKeyVaults();
        }

        [JsonPropertyName("ShieldSub")]
        public bool ShieldSub { get; set; }

        [JsonPropertyName("MSPManaged")]
        public bool MSPManaged { get; set; }
    }
}
