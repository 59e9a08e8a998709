/*
 * Defines the stored wrap-key registration for one realm under a tenant and subscription. It
 * tracks a state, the committed secret with current and previous key version numbers, a pending
 * upload with its material hash, uploader and creation date, the last confirmed pending upload, an
 * enrollment account SID and SAM account name, and the wrap key's vault location. Only KeyRealm
 * has logic: its setter normalizes every assignment, JSON deserialization included.
 */
using System;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models{
    /// <summary>
    /// Per-realm wrap-key registration row, identified by TenantID and a
    /// random RealmKeyID.
    ///
    /// <c>KeyRealm</c> is stored uppercased.
    /// </summary>
    public class DBDeviceEnrollmentRealmKey
    {
        [JsonPropertyName("RealmKeyID")]
        [StringLength(40)]
        public string RealmKeyID { get; set; } = string.Empty;

        [JsonPropertyName("TenantID")]
        [StringLength(40)]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("SubscriptionID")]
        [StringLength(40)]
        public string SubscriptionID { get; set; } = string.Empty;

        /// <summary>
        /// Backing field for KeyRealm. It starts empty, and the setter maps null to empty, so the
        /// getter never returns null.
        /// </summary>
        private string _keyRealm = string.Empty;

        [JsonPropertyName("DiscardedMaterialHashes")]
        public string DiscardedMaterialHashes { get; set; } = string.Empty;

        /// <summary>The optimistic concurrency token.</summary>
        [JsonPropertyName("ConcurrencyToken")]
        [StringLength(40)]
        public string ConcurrencyToken { get; set; } = string.Empty;

        /// <summary>
        /// Leaves State at the enum's default value, PreviousKeyRetentionHours at 0 and the
        /// optional strings null; deserialization goes through this constructor.
        /// </summary>
        public DBDeviceEnrollmentRealmKey(){
        }

        /// <summary>
        /// Gives each registration a new GUID for RealmKeyID and for ConcurrencyToken, each 36
        /// characters and so within their 40-character limits. It starts the registration in
        /// NotArmed with a 24-hour previous-key retention and routes keyRealm through the
        /// normalizing setter.
        /// </summary>
        public DBDeviceEnrollmentRealmKey(string tenantID, string subscriptionID, string keyRealm){
            this.RealmKeyID = Guid.NewGuid().ToString();
            this.TenantID = tenantID;
            this.SubscriptionID = subscriptionID;
            this.KeyRealm = keyRealm;
            this.State = DeviceEnrollmentKeyState.NotArmed;
            this.PreviousKeyRetentionHours = 24;
            this.ConcurrencyToken = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Maps null to empty and uppercases with the invariant culture, so the result does not
        /// depend on the current locale; for example "corp.example" becomes "CORP.EXAMPLE". Callers
        /// can apply it to a realm before comparing it with stored values.
        /// </summary>
        public static string NormalizeKeyRealm(string keyRealm){
            return (keyRealm ?? string.Empty).ToUpperInvariant();
        }

        /// <summary>Uppercased on assignment.</summary>
        [JsonPropertyName("KeyRealm")]
        [StringLength(255)]
        public string KeyRealm {
            // Because assignment normalizes, a realm read from JSON comes out uppercased whatever
            // case it was stored in.
            get => this._keyRealm;
            set => this._keyRealm = NormalizeKeyRealm(value);
        }

        [JsonPropertyName("State")]
        public DeviceEnrollmentKeyState State { get; set; }

        [JsonPropertyName("SecretName")]
        public string SecretName { get; set; }

        [JsonPropertyName("CommittedSecretURI")]
        public string CommittedSecretURI { get; set; }

        /// <summary>
        /// The nullable key version numbers and dates stay null until set; neither constructor
        /// assigns them.
        /// </summary>
        [JsonPropertyName("CurrentKvno")]
        public int? CurrentKvno { get; set; }

        [JsonPropertyName("CurrentKeyConfirmedDate")]
        public DateTimeOffset? CurrentKeyConfirmedDate { get; set; }

        [JsonPropertyName("PreviousKvno")]
        public int? PreviousKvno { get; set; }

        [JsonPropertyName("PreviousKeyRetentionExpiry")]
        public DateTimeOffset? PreviousKeyRetentionExpiry { get; set; }

        /// <summary>
        /// Set to 24 by the registration constructor. PreviousKeyRetentionExpiry is a separate
        /// stored date and is not computed from this value here.
        /// </summary>
        [JsonPropertyName("PreviousKeyRetentionHours")]
        public int PreviousKeyRetentionHours { get; set; }

        [JsonPropertyName("EnrollmentAccountSID")]
        public string EnrollmentAccountSID { get; set; }

        [JsonPropertyName("EnrollmentAccountSAMAccountName")]
        public string EnrollmentAccountSAMAccountName { get; set; }

        /// <summary>
        /// The Pending fields are plain properties: neither constructor sets them, and nothing in
        /// this class keeps them consistent with each other.
        /// </summary>
        [JsonPropertyName("PendingID")]
        public string PendingID { get; set; }

        [JsonPropertyName("PendingMaterialHash")]
        public string PendingMaterialHash { get; set; }

        [JsonPropertyName("PendingKvno")]
        public int? PendingKvno { get; set; }

        [JsonPropertyName("PendingUploaderThumbprint")]
        public string PendingUploaderThumbprint { get; set; }

        [JsonPropertyName("PendingForced")]
        public bool PendingForced { get; set; }

        [JsonPropertyName("PendingSecretName")]
        public string PendingSecretName { get; set; }

        [JsonPropertyName("PendingCreatedDate")]
        public DateTimeOffset? PendingCreatedDate { get; set; }

        [JsonPropertyName("PendingOverdueAlerted")]
        public bool PendingOverdueAlerted { get; set; }

        [JsonPropertyName("LastConfirmedPendingID")]
        public string LastConfirmedPendingID { get; set; }

        [JsonPropertyName("LastConfirmedMaterialHash")]
        public string LastConfirmedMaterialHash { get; set; }

        [JsonPropertyName("UnreferencedSince")]
        public DateTimeOffset? UnreferencedSince { get; set; }

        [JsonPropertyName("WrapKeyLocation")]
        public string WrapKeyLocation { get; set; }

        [JsonPropertyName("WrapKeyVaultURL")]
        public string WrapKeyVaultURL { get; set; }

        [JsonPropertyName("WrapKeyVaultOwningTenant")]
        public string WrapKeyVaultOwningTenant { get; set; }

        [JsonPropertyName("WrapKeyVaultOwningSubscription")]
        public string WrapKeyVaultOwningSubscription { get; set; }

        [JsonPropertyName("WrapKeyAKVTenantID")]
        public string WrapKeyAKVTenantID { get; set; }

        [JsonPropertyName("WrapKeyCloudProvider")]
        public string WrapKeyCloudProvider { get; set; }

        [JsonPropertyName("WrapKeyName")]
        public string WrapKeyName { get; set; }

        [JsonPropertyName("WrapKeyVersionedID")]
        public string WrapKeyVersionedID { get; set; }

        [JsonPropertyName("WrapKeyPublicKey")]
        public string WrapKeyPublicKey { get; set; }
    }
}
