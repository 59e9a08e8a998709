/*
 * Main record of a CA within a tenant and subscription: key and hash settings, type and tier,
 * lifetime, renewal, CRL and email settings, and the EST bootstrap and IP restriction modes. Each
 * constructor fills it from a different source: a bare identity, a private CA create request, a
 * shield profile, an ADCS request, a public CA request, or another record. A new record gets a
 * fresh GUID as its CAID unless the identity or copy constructor supplies one.
 */
using SSHManWeb.Shared.Models;
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCAModel
    {
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }
        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = Guid.NewGuid().ToString();
        [JsonPropertyName("Deleted")]
        public bool Deleted { get; set; }
        [JsonPropertyName("SubID")]
        public string? SubID { get; set; }
        [JsonPropertyName("CAKeyType")]
        public string CAKeyType { get; set; }
        [JsonPropertyName("CAHashing")]
        public string CAHashing { get; set; }
        [JsonPropertyName("CAType")]
        public string CAType { get; set; }
        [JsonPropertyName("CATier")]
        public string CATier { get; set; } = string.Empty;
        [JsonPropertyName("CALifeTime")]
        public int CALifeTime { get; set; }
        [JsonPropertyName("NotificationEmail")]
        public string NotificationEmail { get; set; }
        [JsonPropertyName("AutoRenew")]
        public bool AutoRenew { get; set; }
        [JsonPropertyName("AutoRenewPercentage")]
        public int AutoRenewPercentage { get; set; }
        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; }
        [JsonPropertyName("CRLEnabled")]
        public bool CRLEnabled { get; set; }
        [JsonPropertyName("IpRestrictionMode")]
        public IpRestrictionMode IpRestrictionMode { get; set; }
        [JsonPropertyName("EstBootstrapMode")]
        public EstBootstrapMode EstBootstrapMode { get; set; } = EstBootstrapMode.AllowList;
        [JsonPropertyName("AllowCyretroAutoRenewal")]
        public bool AllowCyretroAutoRenewal { get; set; }
        [JsonPropertyName("CRLLength")]
        public int CRLLength { get; set; }
        [JsonPropertyName("CRLOverlap")]
        public int CRLOverlap { get; set; }
        /// <summary>
        /// -1 is the default here and is set again by the shield profile constructor; create
        /// requests pass their own value.
        /// </summary>
        [JsonPropertyName("PathLength")]
        public int PathLength { get; set; } = -1;
        [JsonPropertyName("CAEmailPreference")]
        public CAEmailPreferenceEnum CAEmailPreference { get; set; } = CAEmailPreferenceEnum.DefaultOn;
        [JsonPropertyName("ExpiryEmailDailyStartDay")]
        public int ExpiryEmailDailyStartDay { get; set; } = 15;

        public DBCAModel()
        {

        }

        public DBCAModel(string caID, string tenantID, string subID, string caFriendlyName)
        {
            CAID = caID;
            TenantID = tenantID;
            SubID = subID;
            CAFriendlyName = caFriendlyName;
        }

        public DBCAModel(CACreateRequestModel caReq, UserInfoFromClaimsModel userInfo, DbSubscriptionAdminInfoModel dbSub)
        {
            // The tenant comes from the caller's claims, while the subscription ID comes from the
            // subscription record.
            TenantID = userInfo.TenantId;
            SubID = dbSub.SubscriptionID;
            CAKeyType = caReq.CAKeyType;
            CAHashing = caReq.CAHashing;
            CAType = caReq.CAType;
            CATier = caReq.CATier;
            CALifeTime = caReq.CALifeTime;
            NotificationEmail = caReq.NotificationEmail;
            AutoRenew = caReq.AutoRenew;
            AutoRenewPercentage = caReq.AutoRenewPercentage;
            CAFriendlyName = caReq.CAFriendlyName;
            CRLEnabled = caReq.CRLEnabled;
            CRLLength = caReq.CRLLength;
            CRLOverlap = caReq.CRLOverlap;
            PathLength = caReq.PathLength;
        }

        public DBCAModel(IShieldCAProfile shieldCAProfile, DbSubscriptionAdminInfoModel dbSub, string caTier, int caLifeTime)
        {
            // Shield profile CAs get fixed settings: RSA 4096 and SHA256, a private CA with CRL
            // length 7 and overlap 12, no auto renewal, and the profile ID as friendly name. Here
            // the tenant comes from the subscription record.
            TenantID = dbSub.TenantID;
            SubID = dbSub.SubscriptionID;
            CAKeyType = "RSA 4096";
            CAHashing = "SHA256";
            CAType = "PrivateCA";
            CATier = caTier;
            CALifeTime = caLifeTime;
            NotificationEmail = string.Empty;
            AutoRenew = false;
            AutoRenewPercentage = 80;
            this.CAFriendlyName = shieldCAProfile.ProfileID;
            CRLEnabled = true;
            CRLLength = 7;
            CRLOverlap = 12;
            PathLength = -1;
        }

        public DBCAModel(ADCSCARequestModel caReq, UserInfoFromClaimsModel userInfo, DbSubscriptionAdminInfoModel dbSub)
        {
            // ADCS CAs leave CAKeyType, CAHashing and CALifeTime unset (null, null and 0). They
            // are always subordinate, with CRLs disabled.
            TenantID = userInfo.TenantId;
            SubID = dbSub.SubscriptionID;
            CAType = caReq.CAType;
            CATier = "SubordinateCA";
            NotificationEmail = caReq.NotificationEmail;
            AutoRenew = false;
            AutoRenewPercentage = 60;
            CAFriendlyName = caReq.CAFriendlyName;
            CRLEnabled = false;
        }

        public DBCAModel(PublicCARequest caReq, UserInfoFromClaimsModel userInfo, DbSubscriptionAdminInfoModel dbSub)
        {
            TenantID = userInfo.TenantId;
            SubID = dbSub.SubscriptionID;
            // Public CAs use the provider name as both tier and friendly name, with fixed RSA 4096
            // and SHA256 values; CALifeTime stays 0.
            CAType = "PublicCA";
            CATier = caReq.CAProvider;
            NotificationEmail = caReq.NotificationEmail;
            AutoRenew = false;
            AutoRenewPercentage = 60;
            CAFriendlyName = caReq.CAProvider;
            CRLEnabled = false;
            CAKeyType = "RSA 4096";
            CAHashing = "SHA256";
        }

        public DBCAModel(DBCAModel oldCA)
        {
            // Copies field by field and keeps CAID, so the new object stands for the same CA
            // rather than a new one.
            TenantID = oldCA.TenantID;
            CAID = oldCA.CAID;
            Deleted = oldCA.Deleted;
            SubID = oldCA.SubID;
            CAKeyType = oldCA.CAKeyType;
            CAHashing = oldCA.CAHashing;
            CAType = oldCA.CAType;
            CATier = oldCA.CATier;
            CALifeTime = oldCA.CALifeTime;
            NotificationEmail = oldCA.NotificationEmail;
            AutoRenew = oldCA.AutoRenew;
            AutoRenewPercentage = oldCA.AutoRenewPercentage;
            CAFriendlyName = oldCA.CAFriendlyName;
            CRLEnabled = oldCA.CRLEnabled;
            IpRestrictionMode = oldCA.IpRestrictionMode;
            AllowCyretroAutoRenewal = oldCA.AllowCyretroAutoRenewal;
            EstBootstrapMode = oldCA.EstBootstrapMode;
            CRLLength = oldCA.CRLLength;
            CRLOverlap = oldCA.CRLOverlap;
            PathLength = oldCA.PathLength;
            CAEmailPreference = oldCA.CAEmailPreference;
            ExpiryEmailDailyStartDay = oldCA.ExpiryEmailDailyStartDay;
        }
    }
}
