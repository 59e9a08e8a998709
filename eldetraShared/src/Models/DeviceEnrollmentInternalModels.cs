/*
 * Holds the stored records and client-facing shapes for realm keys, rotators, replay entries and
 * cleanup tombstones. The status models copy selected fields from an existing
 * DBDeviceEnrollmentRealmKey or DBDeviceEnrollmentRotator, and the caller supplies the values that
 * must be computed, such as overdue, expiring-soon and deletion flags. The key-upload result
 * returns a PendingID, a MaterialHash and a short ConfirmationCode derived from that hash. The
 * confirm model sends the PendingID back together with either the hash or the code and a Kvno.
 * Tombstones take one of two shapes, and the constructor used decides which one.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models;

/// <summary>
/// Pairs a realm key ID with a ticket key and an expiry. Unlike the tombstone, its strings have no
/// defaults, so an instance built with the parameterless constructor holds nulls until they are
/// set.
/// </summary>
public class DBDeviceEnrollmentTicketReplay
{
    /// <summary>
    /// The serializer uses this parameterless constructor because no other constructor is marked
    /// with JsonConstructor.
    /// </summary>
    public DBDeviceEnrollmentTicketReplay()
    {
    }

    public DBDeviceEnrollmentTicketReplay(string realmKeyID, string ticketKey, DateTimeOffset expiryDate)
    {
        RealmKeyID = realmKeyID;
        TicketKey = ticketKey;
        ExpiryDate = expiryDate;
    }

    /// <summary>
    /// StringLength is enforced only when something runs data-annotation validation; 40 characters
    /// fits a 36-character GUID string.
    /// </summary>
    [JsonPropertyName("RealmKeyID")]
    [StringLength(40)]
    public string RealmKeyID { get; set; }

    [JsonPropertyName("TicketKey")]
    [StringLength(64)]
    public string TicketKey { get; set; }

    [JsonPropertyName("ExpiryDate")]
    public DateTimeOffset ExpiryDate { get; set; }
}

/// <summary>
/// A cleanup record for one vault item. Kind decides whether the secret field or the group of
/// key-location fields is meaningful, and the claim fields hold per-attempt progress that neither
/// constructor sets.
/// </summary>
public class DBDeviceEnrollmentTombstone
{
    [JsonPropertyName("TombstoneID")]
    [StringLength(40)]
    public string TombstoneID { get; set; } = string.Empty;

    [JsonPropertyName("TenantID")]
    [StringLength(40)]
    public string TenantID { get; set; } = string.Empty;

    [JsonPropertyName("RealmKeyID")]
    [StringLength(40)]
    public string RealmKeyID { get; set; } = string.Empty;

    [JsonPropertyName("ConcurrencyToken")]
    [StringLength(40)]
    public string ConcurrencyToken { get; set; } = string.Empty;

    /// <summary>
    /// String ids start empty, nullable fields start null, and Kind and Purpose take the enum's
    /// zero value, so a partly filled JSON body still yields non-null ids.
    /// </summary>
    public DBDeviceEnrollmentTombstone()
    {
    }

    /// <summary>
    /// Builds a Secret tombstone. Only SecretName is set among the location fields, so every Key*
    /// property stays null.
    /// </summary>
    public DBDeviceEnrollmentTombstone(
        string tenantID,
        string realmKeyID,
        DeviceEnrollmentTombstonePurpose purpose,
        string secretName,
        DateTimeOffset createdDate)
    {
        // A new GUID in default format is 36 characters, which stays under the 40-character limit.
        this.TombstoneID = Guid.NewGuid().ToString();
        this.TenantID = tenantID;
        this.RealmKeyID = realmKeyID;
        this.Kind = DeviceEnrollmentTombstoneKind.Secret;
        this.Purpose = purpose;
        this.SecretName = secretName;
        this.CreatedDate = createdDate;
        // This is a second, independent GUID, so the concurrency token never equals TombstoneID at
        // creation.
        this.ConcurrencyToken = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Builds a Key tombstone from the vault URL, key name and owning tenant and subscription.
    /// SecretName stays null, which is the reverse of the secret constructor.
    /// </summary>
    public DBDeviceEnrollmentTombstone(
        string tenantID,
        string realmKeyID,
        DeviceEnrollmentTombstonePurpose purpose,
        string keyVaultURL,
        string keyName,
        string keyAKVTenantID,
        string keyCloudProvider,
        string keyVaultOwningTenant,
        string keyVaultOwningSubscription,
        DateTimeOffset createdDate)
    {
        this.TombstoneID = Guid.NewGuid().ToString();
        this.TenantID = tenantID;
        this.RealmKeyID = realmKeyID;
        this.Kind = DeviceEnrollmentTombstoneKind.Key;
        this.Purpose = purpose;
        this.KeyVaultURL = keyVaultURL;
        this.KeyName = keyName;
        this.KeyAKVTenantID = keyAKVTenantID;
        this.KeyCloudProvider = keyCloudProvider;
        this.KeyVaultOwningTenant = keyVaultOwningTenant;
        this.KeyVaultOwningSubscription = keyVaultOwningSubscription;
        this.CreatedDate = createdDate;
        this.ConcurrencyToken = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Set by the constructors to Secret or Key. A record built through the parameterless
    /// constructor keeps the enum's zero value until it is assigned.
    /// </summary>
    [JsonPropertyName("Kind")]
    public DeviceEnrollmentTombstoneKind Kind { get; set; }

    [JsonPropertyName("Purpose")]
    public DeviceEnrollmentTombstonePurpose Purpose { get; set; }

    [JsonPropertyName("SecretName")]
    public string? SecretName { get; set; }

    [JsonPropertyName("KeyVaultURL")]
    public string? KeyVaultURL { get; set; }

    [JsonPropertyName("KeyName")]
    public string? KeyName { get; set; }

    [JsonPropertyName("KeyAKVTenantID")]
    public string? KeyAKVTenantID { get; set; }

    [JsonPropertyName("KeyCloudProvider")]
    public string? KeyCloudProvider { get; set; }

    [JsonPropertyName("KeyVaultOwningTenant")]
    public string? KeyVaultOwningTenant { get; set; }

    [JsonPropertyName("KeyVaultOwningSubscription")]
    public string? KeyVaultOwningSubscription { get; set; }

    [JsonPropertyName("CreatedDate")]
    public DateTimeOffset CreatedDate { get; set; }

    /// <summary>
    /// ClaimedBy, ClaimedUntil, AttemptCount and LastError start as null, null, 0 and null in both
    /// constructors. Only later assignment fills them.
    /// </summary>
    [JsonPropertyName("ClaimedBy")]
    public string? ClaimedBy { get; set; }

    [JsonPropertyName("ClaimedUntil")]
    public DateTimeOffset? ClaimedUntil { get; set; }

    [JsonPropertyName("AttemptCount")]
    public int AttemptCount { get; set; }

    [JsonPropertyName("LastError")]
    public string? LastError { get; set; }
}

/// <summary>
/// An immutable identity with no JSON attributes and no null checks. The GroupSIDs list passed in
/// is stored as the same instance, so a caller that later mutates that list changes this model's
/// groups.
/// </summary>
public class AttestedDeviceIdentityModel
{
    public AttestedDeviceIdentityModel(
        string machineName,
        string kerberosRealm,
        string domainSID,
        string machineSID,
        List<string> groupSIDs,
        string attestationSource)
    {
        this.MachineName = machineName;
        this.KerberosRealm = kerberosRealm;
        this.DomainSID = domainSID;
        this.MachineSID = machineSID;
        this.GroupSIDs = groupSIDs;
        this.AttestationSource = attestationSource;
    }

    public string MachineName { get; }

    public string KerberosRealm { get; }

    public string DomainSID { get; }

    public string MachineSID { get; }

    public List<string> GroupSIDs { get; }

    public string AttestationSource { get; }

    /// <summary>
    /// Fully qualified DNS name:
    /// <c>&lt;MachineName&gt;.&lt;KerberosRealm&gt;</c>. Falls back to the bare
    /// <c>MachineName</c> when the realm is empty so consumers never see a
    /// trailing dot.
    /// </summary>
    public string MachineDNSName
        => string.IsNullOrWhiteSpace(this.KerberosRealm)
            ? this.MachineName
            : this.MachineName + "." + this.KerberosRealm;
}

/// <summary>
/// Immutable domain entry. JsonConstructor makes the deserializer match constructor parameters to
/// properties by name, and the optional isTrustedForest means JSON without that property yields
/// false.
/// </summary>
public class DeviceEnrollmentForestDomainModel
{
    [JsonConstructor]
    public DeviceEnrollmentForestDomainModel(string dnsName, string domainSID, bool isTrustedForest = false)
    {
        this.DnsName = dnsName;
        this.DomainSID = domainSID;
        this.IsTrustedForest = isTrustedForest;
    }

    [JsonPropertyName("DnsName")]
    public string DnsName { get; }

    [JsonPropertyName("DomainSID")]
    public string DomainSID { get; }

    [JsonPropertyName("IsTrustedForest")]
    public bool IsTrustedForest { get; }
}

/// <summary>
/// Client-safe realm key status. Built from
/// <see cref="DBDeviceEnrollmentRealmKey"/> without the wrapped content key,
/// together with the rotators and the listed domains.
/// </summary>
public class DeviceEnrollmentForestKeyModel
{
    /// <summary>
    /// Properties copied from the realm key keep their names, so a maintainer can compare the two
    /// directly.
    /// </summary>
    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;

    [JsonPropertyName("State")]
    public DeviceEnrollmentKeyState State { get; set; }

    [JsonPropertyName("KeyRealm")]
    public string KeyRealm { get; set; } = string.Empty;

    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; } = string.Empty;

    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; } = string.Empty;

    [JsonPropertyName("EnrollmentAccountSID")]
    public string? EnrollmentAccountSID { get; set; }

    [JsonPropertyName("EnrollmentAccountSAMAccountName")]
    public string? EnrollmentAccountSAMAccountName { get; set; }

    /// <summary>
    /// Kvno values are nullable here because the source row may have no current, previous or
    /// pending key.
    /// </summary>
    [JsonPropertyName("CurrentKvno")]
    public int? CurrentKvno { get; set; }

    [JsonPropertyName("CurrentKeyConfirmedDate")]
    public DateTimeOffset? CurrentKeyConfirmedDate { get; set; }

    [JsonPropertyName("PreviousKvno")]
    public int? PreviousKvno { get; set; }

    [JsonPropertyName("PreviousKeyRetentionExpiry")]
    public DateTimeOffset? PreviousKeyRetentionExpiry { get; set; }

    [JsonPropertyName("PendingID")]
    public string? PendingID { get; set; }

    [JsonPropertyName("PendingKvno")]
    public int? PendingKvno { get; set; }

    [JsonPropertyName("PendingCreatedDate")]
    public DateTimeOffset? PendingCreatedDate { get; set; }

    [JsonPropertyName("PendingForced")]
    public bool PendingForced { get; set; }

    /// <summary>
    /// True when the pending key row records an uploader thumbprint.
    /// </summary>
    [JsonPropertyName("IsPendingUploadedByRotator")]
    public bool IsPendingUploadedByRotator { get; set; }

    /// <summary>
    /// Not derived from the realm key. The caller computes it and passes it to the constructor.
    /// </summary>
    [JsonPropertyName("IsPendingOverdue")]
    public bool IsPendingOverdue { get; set; }

    [JsonPropertyName("WrapKeyPublicKey")]
    public string WrapKeyPublicKey { get; set; } = string.Empty;

    /// <summary>
    /// Passed in separately rather than read from the realm key, while WrapKeyPublicKey is copied
    /// from the row.
    /// </summary>
    [JsonPropertyName("WrapKeyThumbprint")]
    public string WrapKeyThumbprint { get; set; } = string.Empty;

    [JsonPropertyName("UnreferencedSince")]
    public DateTimeOffset? UnreferencedSince { get; set; }

    /// <summary>
    /// Supplied by the caller, while UnreferencedSince comes from the realm key row.
    /// </summary>
    [JsonPropertyName("DeletionDate")]
    public DateTimeOffset? DeletionDate { get; set; }

    /// <summary>
    /// Both lists default to empty for deserialization, but the constructor assigns the caller's
    /// lists as they are, including null.
    /// </summary>
    [JsonPropertyName("Rotators")]
    public List<DeviceEnrollmentRotatorModel> Rotators { get; set; } = new();

    [JsonPropertyName("ListedDomains")]
    public List<DeviceEnrollmentForestDomainModel> ListedDomains { get; set; } = new();

    public DeviceEnrollmentForestKeyModel()
    {
    }

    /// <summary>
    /// Throws ArgumentNullException only when realmKey is null. Every other argument is stored
    /// without checks, and each remaining field is a direct copy of the same-named realm key
    /// property.
    /// </summary>
    public DeviceEnrollmentForestKeyModel(DBDeviceEnrollmentRealmKey realmKey, string wrapKeyThumbprint, bool isPendingOverdue, DateTimeOffset? deletionDate, List<DeviceEnrollmentRotatorModel> rotators, List<DeviceEnrollmentForestDomainModel> listedDomains)
    {
        ArgumentNullException.ThrowIfNull(realmKey);
        this.RealmKeyID = realmKey.RealmKeyID;
        this.KeyRealm = realmKey.KeyRealm;
        this.SubscriptionID = realmKey.SubscriptionID;
        this.TenantID = realmKey.TenantID;
        this.State = realmKey.State;
        this.EnrollmentAccountSID = realmKey.EnrollmentAccountSID;
        this.EnrollmentAccountSAMAccountName = realmKey.EnrollmentAccountSAMAccountName;
        this.CurrentKvno = realmKey.CurrentKvno;
        this.CurrentKeyConfirmedDate = realmKey.CurrentKeyConfirmedDate;
        this.PreviousKvno = realmKey.PreviousKvno;
        this.PreviousKeyRetentionExpiry = realmKey.PreviousKeyRetentionExpiry;
        this.PendingID = realmKey.PendingID;
        this.PendingKvno = realmKey.PendingKvno;
        this.PendingCreatedDate = realmKey.PendingCreatedDate;
        this.PendingForced = realmKey.PendingForced;
        // For example, a PendingUploaderThumbprint of null or "" gives false, and any non-empty
        // thumbprint gives true. The thumbprint itself is not exposed.
        this.IsPendingUploadedByRotator = !string.IsNullOrEmpty(realmKey.PendingUploaderThumbprint);
        this.IsPendingOverdue = isPendingOverdue;
        this.WrapKeyPublicKey = realmKey.WrapKeyPublicKey;
        this.WrapKeyThumbprint = wrapKeyThumbprint;
        this.UnreferencedSince = realmKey.UnreferencedSince;
        this.DeletionDate = deletionDate;
        this.Rotators = rotators;
        this.ListedDomains = listedDomains;
    }
}

/// <summary>
/// The request body for uploading a pending key. The wrapped content key and the nonce, ciphertext
/// and tag travel as separate strings, and no encoding is enforced here.
/// </summary>
public class DeviceEnrollmentKeyUploadModel
{
    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;

    /// <summary>
    /// Names the wrap key the content key was encrypted for, the same kind of value
    /// DeviceEnrollmentForestKeyModel reports as WrapKeyThumbprint.
    /// </summary>
    [JsonPropertyName("WrapKeyThumbprint")]
    public string WrapKeyThumbprint { get; set; } = string.Empty;

    [JsonPropertyName("EncryptedContentKey")]
    public string EncryptedContentKey { get; set; } = string.Empty;

    [JsonPropertyName("Nonce")]
    public string Nonce { get; set; } = string.Empty;

    [JsonPropertyName("Ciphertext")]
    public string Ciphertext { get; set; } = string.Empty;

    [JsonPropertyName("Tag")]
    public string Tag { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to false when the JSON omits it.
    /// </summary>
    [JsonPropertyName("Force")]
    public bool Force { get; set; }

    public DeviceEnrollmentKeyUploadModel()
    {
    }

    public DeviceEnrollmentKeyUploadModel(string realmKeyID, string wrapKeyThumbprint, string encryptedContentKey, string nonce, string ciphertext, string tag, bool force)
    {
        this.RealmKeyID = realmKeyID;
        this.WrapKeyThumbprint = wrapKeyThumbprint;
        this.EncryptedContentKey = encryptedContentKey;
        this.Nonce = nonce;
        this.Ciphertext = ciphertext;
        this.Tag = tag;
        this.Force = force;
    }
}

/// <summary>
/// Response to an upload-key. <see cref="ConfirmationCode"/> is the
/// short form of <see cref="MaterialHash"/>.
/// </summary>
public class DeviceEnrollmentKeyUploadResultModel
{
    [JsonPropertyName("PendingID")]
    public string PendingID { get; set; } = string.Empty;

    [JsonPropertyName("MaterialHash")]
    public string MaterialHash { get; set; } = string.Empty;

    [JsonPropertyName("ConfirmationCode")]
    public string ConfirmationCode { get; set; } = string.Empty;

    /// <summary>
    /// Non-nullable here, whereas the status models expose PendingKvno as int?.
    /// </summary>
    [JsonPropertyName("PendingKvno")]
    public int PendingKvno { get; set; }

    public DeviceEnrollmentKeyUploadResultModel()
    {
    }

    /// <summary>
    /// ConfirmationCode is always derived from materialHash inside this constructor, so the two
    /// stay consistent. Setting MaterialHash later through its property does not refresh the code.
    /// </summary>
    public DeviceEnrollmentKeyUploadResultModel(string pendingID, string materialHash, int pendingKvno)
    {
        this.PendingID = pendingID;
        this.MaterialHash = materialHash;
        this.ConfirmationCode = GetConfirmationCode(materialHash);
        this.PendingKvno = pendingKvno;
    }

    /// <summary>
    /// 16-char upper-case short form of the material hash; empty when the
    /// hash is shorter than 16 characters.
    /// </summary>
    public static string GetConfirmationCode(string materialHash)
    {
        // Null, empty or short input returns "". For example, "abc" gives "", while a hash whose
        // first 16 characters are "0f1e2d3c4b5a6978" gives "0F1E2D3C4B5A6978".
        if (string.IsNullOrEmpty(materialHash) || materialHash.Length < 16)
        {
            return string.Empty;
        }

        // Takes exactly the first 16 characters, so a 16-character hash is returned whole,
        // upper-cased. Invariant casing avoids culture-specific letter mappings.
        return materialHash.Substring(0, 16).ToUpperInvariant();
    }
}

/// <summary>
/// Carries a PendingID back together with either the full MaterialHash or the 16-character
/// ConfirmationCode from GetConfirmationCode. Kvno is a plain int, so it reads as 0 when the JSON
/// omits it.
/// </summary>
public class DeviceEnrollmentKeyConfirmModel
{
    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;

    [JsonPropertyName("PendingID")]
    public string PendingID { get; set; } = string.Empty;

    [JsonPropertyName("MaterialHashOrConfirmationCode")]
    public string MaterialHashOrConfirmationCode { get; set; } = string.Empty;

    [JsonPropertyName("Kvno")]
    public int Kvno { get; set; }

    public DeviceEnrollmentKeyConfirmModel()
    {
    }

    public DeviceEnrollmentKeyConfirmModel(string realmKeyID, string pendingID, string materialHashOrConfirmationCode, int kvno)
    {
        this.RealmKeyID = realmKeyID;
        this.PendingID = pendingID;
        this.MaterialHashOrConfirmationCode = materialHashOrConfirmationCode;
        this.Kvno = kvno;
    }
}

/// <summary>
/// Names a pending key by realm key, pending ID and full material hash, without the short
/// confirmation code.
/// </summary>
public class DeviceEnrollmentPendingKeyModel
{
    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;

    [JsonPropertyName("PendingID")]
    public string PendingID { get; set; } = string.Empty;

    [JsonPropertyName("MaterialHash")]
    public string MaterialHash { get; set; } = string.Empty;

    public DeviceEnrollmentPendingKeyModel()
    {
    }

    public DeviceEnrollmentPendingKeyModel(string realmKeyID, string pendingID, string materialHash)
    {
        this.RealmKeyID = realmKeyID;
        this.PendingID = pendingID;
        this.MaterialHash = materialHash;
    }
}

/// <summary>
/// Identifies a realm key for an action. RevokeRotators defaults to false when omitted.
/// </summary>
public class DeviceEnrollmentForestKeyActionModel
{
    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;


    [JsonPropertyName("RevokeRotators")]
    public bool RevokeRotators { get; set; }

    public DeviceEnrollmentForestKeyActionModel()
    {
    }

    public DeviceEnrollmentForestKeyActionModel(string realmKeyID, bool revokeRotators)
    {
        this.RealmKeyID = realmKeyID;
        this.RevokeRotators = revokeRotators;
    }
}

/// <summary>
/// Carries a realm key ID, CA ID and CSR as strings, and each is empty when absent from the JSON.
/// </summary>
public class DeviceEnrollmentRotatorRegistrationModel
{
    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;


    [JsonPropertyName("CAID")]
    public string CAID { get; set; } = string.Empty;


    [JsonPropertyName("CSR")]
    public string CSR { get; set; } = string.Empty;

    public DeviceEnrollmentRotatorRegistrationModel()
    {
    }

    public DeviceEnrollmentRotatorRegistrationModel(string realmKeyID, string caID, string csr)
    {
        this.RealmKeyID = realmKeyID;
        this.CAID = caID;
        this.CSR = csr;
    }
}

/// <summary>
/// Client-safe rotator status. Carries the
/// <see cref="IsExpiringSoon"/> flag alongside the certificate's own
/// validity window.
/// </summary>
public class DeviceEnrollmentRotatorModel
{
    public DeviceEnrollmentRotatorModel()
    {
    }

    /// <summary>
    /// Throws ArgumentNullException for a null rotator. IsExpiringSoon and certificatePEM come from
    /// the caller, and the other five fields are copied from the rotator row.
    /// </summary>
    public DeviceEnrollmentRotatorModel(DBDeviceEnrollmentRotator rotator, bool isExpiringSoon, string certificatePEM)
    {
        ArgumentNullException.ThrowIfNull(rotator);
        this.Thumbprint = rotator.Thumbprint;
        this.IssuingCAID = rotator.IssuingCAID;
        this.RegisteredBy = rotator.RegisteredBy;
        this.RegisteredDate = rotator.RegisteredDate;
        this.ExpiryDate = rotator.ExpiryDate;
        this.IsExpiringSoon = isExpiringSoon;
        this.CertificatePEM = certificatePEM;
    }

    [JsonPropertyName("Thumbprint")]
    public string Thumbprint { get; set; } = string.Empty;

    [JsonPropertyName("IssuingCAID")]
    public string IssuingCAID { get; set; } = string.Empty;

    [JsonPropertyName("RegisteredDate")]
    public DateTimeOffset RegisteredDate { get; set; }

    [JsonPropertyName("ExpiryDate")]
    public DateTimeOffset ExpiryDate { get; set; }

    [JsonPropertyName("RegisteredBy")]
    public string RegisteredBy { get; set; } = string.Empty;

    [JsonPropertyName("IsExpiringSoon")]
    public bool IsExpiringSoon { get; set; }

    /// <summary>
    /// The only nullable field here, so a rotator can be listed without its certificate text.
    /// </summary>
    [JsonPropertyName("CertificatePEM")]
    public string? CertificatePEM { get; set; }
}

/// <summary>
/// Names one rotator by realm key and thumbprint. Revoke defaults to false when omitted.
/// </summary>
public class DeviceEnrollmentRotatorUnpinModel
{
    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;

    [JsonPropertyName("Thumbprint")]
    public string Thumbprint { get; set; } = string.Empty;

    [JsonPropertyName("Revoke")]
    public bool Revoke { get; set; }

    public DeviceEnrollmentRotatorUnpinModel()
    {
    }

    public DeviceEnrollmentRotatorUnpinModel(string realmKeyID, string thumbprint, bool revoke)
    {
        this.RealmKeyID = realmKeyID;
        this.Thumbprint = thumbprint;
        this.Revoke = revoke;
    }
}

/// <summary>
/// Unlike DeviceEnrollmentForestKeyModel, this exposes the full pending and last-confirmed material
/// hashes and omits rotators and domains.
/// </summary>
public class DeviceEnrollmentRotatorStatusModel
{
    public DeviceEnrollmentRotatorStatusModel()
    {
    }

    /// <summary>
    /// Throws ArgumentNullException for a null realmKey. Every field is a direct copy of the
    /// same-named realm key property, with no values supplied by the caller.
    /// </summary>
    public DeviceEnrollmentRotatorStatusModel(DBDeviceEnrollmentRealmKey realmKey)
    {
        ArgumentNullException.ThrowIfNull(realmKey);
        this.RealmKeyID = realmKey.RealmKeyID;
        this.KeyRealm = realmKey.KeyRealm;
        this.State = realmKey.State;
        this.TenantID = realmKey.TenantID;
        this.CurrentKvno = realmKey.CurrentKvno;
        this.PendingID = realmKey.PendingID;
        this.PendingMaterialHash = realmKey.PendingMaterialHash;
        this.PendingKvno = realmKey.PendingKvno;
        // The last confirmed pending ID and hash are copied as a pair, so they describe the same
        // earlier confirmation in the row.
        this.LastConfirmedPendingID = realmKey.LastConfirmedPendingID;
        this.LastConfirmedMaterialHash = realmKey.LastConfirmedMaterialHash;
        this.PreviousKeyRetentionExpiry = realmKey.PreviousKeyRetentionExpiry;
        this.WrapKeyPublicKey = realmKey.WrapKeyPublicKey;
        this.EnrollmentAccountSID = realmKey.EnrollmentAccountSID;
        this.EnrollmentAccountSAMAccountName = realmKey.EnrollmentAccountSAMAccountName;
        this.CurrentKeyConfirmedDate = realmKey.CurrentKeyConfirmedDate;
    }

    [JsonPropertyName("RealmKeyID")]
    public string RealmKeyID { get; set; } = string.Empty;

    [JsonPropertyName("State")]
    public DeviceEnrollmentKeyState State { get; set; }

    [JsonPropertyName("KeyRealm")]
    public string KeyRealm { get; set; } = string.Empty;

    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; } = string.Empty;

    [JsonPropertyName("CurrentKvno")]
    public int? CurrentKvno { get; set; }

    [JsonPropertyName("PendingID")]
    public string? PendingID { get; set; }

    [JsonPropertyName("PendingMaterialHash")]
    public string? PendingMaterialHash { get; set; }

    [JsonPropertyName("PendingKvno")]
    public int? PendingKvno { get; set; }

    [JsonPropertyName("LastConfirmedPendingID")]
    public string? LastConfirmedPendingID { get; set; }

    [JsonPropertyName("LastConfirmedMaterialHash")]
    public string? LastConfirmedMaterialHash { get; set; }

    [JsonPropertyName("PreviousKeyRetentionExpiry")]
    public DateTimeOffset? PreviousKeyRetentionExpiry { get; set; }

    /// <summary>
    /// Nullable here, unlike the forest key model, which defaults it to an empty string.
    /// </summary>
    [JsonPropertyName("WrapKeyPublicKey")]
    public string? WrapKeyPublicKey { get; set; }

    [JsonPropertyName("EnrollmentAccountSID")]
    public string? EnrollmentAccountSID { get; set; }

    [JsonPropertyName("EnrollmentAccountSAMAccountName")]
    public string? EnrollmentAccountSAMAccountName { get; set; }

    [JsonPropertyName("CurrentKeyConfirmedDate")]
    public DateTimeOffset? CurrentKeyConfirmedDate { get; set; }
}
