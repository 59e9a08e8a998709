/*
 * Snapshot of a subscription's admin settings, tied to a change by RequestID and marked by
 * Previous. The constructor copies values from an admin-info model into this object's own
 * properties, so later edits to the source don't alter the snapshot. Passing the same requestID
 * for two snapshots, one with previous true and one with it false, links them to a single change.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DbSubscriptionInfoAuditModel
    {
        public DbSubscriptionInfoAuditModel() { }

        /// <summary>
        /// Copies every admin-info field that this class declares. The source's SIEM topic, shield
        /// flag and shield owner have no counterpart here and are not recorded. The requestID
        /// argument replaces the GUID default, so the snapshot carries the caller's ID.
        /// </summary>
        public DbSubscriptionInfoAuditModel(DbSubscriptionAdminInfoModel dbSubscriptionAdminInfoModel, string requestID, bool previous)
        {
            this.RequestID = requestID;
            this.Previous = previous;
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
            this.MSPManaged = dbSubscriptionAdminInfoModel.MSPManaged;
            this.MSPTenantID = dbSubscriptionAdminInfoModel.MSPTenantID;
        }

        /// <summary>
        /// The generated GUID is kept only when the parameterless constructor is used and no
        /// RequestID is assigned afterwards.
        /// </summary>
        [JsonPropertyName("RequestID")]
        public string RequestID { get; set; } = Guid.NewGuid().ToString();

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

        [JsonPropertyName("SIEMID")]
        public string SIEMID { get; set; }

        [JsonPropertyName("SIEMKeyLocation")]
        public string SIEMKeyLocation { get; set; }

        [JsonPropertyName("SIEMURL")]
        public string SIEMURL { get; set; }

        [JsonPropertyName("SIEMType")]
        public string SIEMType { get; set; }

        [JsonPropertyName("MSPManaged")]
        public bool MSPManaged { get; set; }

        [JsonPropertyName("MSPTenantID")]
        public string MSPTenantID { get; set; }

        /// <summary>
        /// Set from the constructor's previous argument, so two snapshots sharing one RequestID can
        /// be told apart.
        /// </summary>
        [JsonPropertyName("Previous")]
        public bool Previous { get; set; }
    }
}
