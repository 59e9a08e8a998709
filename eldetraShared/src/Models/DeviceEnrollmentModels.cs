/*
 * Defines the JSON shapes exchanged with enrolling devices. A challenge carries an ID and a nonce,
 * a request carries a CSR and can echo the challenge ID with a request binding, and the response
 * returns the certificate with its subject and attestation source. Protocol bodies use camelCase
 * names, while the key-material models use PascalCase names. Key-material models are immutable and
 * are built through JsonConstructor.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace eldetra.Shared.Models;

// Wire-facing POCOs for the device enrollment protocol.

public class DeviceEnrollmentChallengeModel
{
    /// <summary>
    /// Uses the same "challengeId" name as the request, so a client can echo the value unchanged.
    /// </summary>
    [JsonPropertyName("challengeId")]
    public string ChallengeID { get; set; } = string.Empty;

    [JsonPropertyName("nonce")]
    public string Nonce { get; set; } = string.Empty;

    public DeviceEnrollmentChallengeModel()
    {
    }

    public DeviceEnrollmentChallengeModel(string challengeID, string nonce)
    {
        this.ChallengeID = challengeID;
        this.Nonce = nonce;
    }
}

public class DeviceEnrollmentRequestModel
{
    public DeviceEnrollmentRequestModel()
    {
    }

    public DeviceEnrollmentRequestModel(string csr, string challengeID, string requestBinding)
    {
        this.CSR = csr;
        this.ChallengeID = challengeID;
        this.RequestBinding = requestBinding;
    }

    [JsonPropertyName("csr")]
    public string CSR { get; set; } = string.Empty;

    /// <summary>
    /// Optional in the request, so it is null when the client does not send it.
    /// </summary>
    [JsonPropertyName("challengeId")]
    public string? ChallengeID { get; set; }

    [JsonPropertyName("requestBinding")]
    public string? RequestBinding { get; set; }

    [JsonPropertyName("deviceId")]
    public string? DeviceID { get; set; }

    [JsonPropertyName("clientReportedName")]
    public string? ClientReportedName { get; set; }
}

public class DeviceEnrollmentResponseModel
{
    /// <summary>
    /// Defaults to empty; subject and attestation source are null unless set.
    /// </summary>
    [JsonPropertyName("certificate")]
    public string Certificate { get; set; } = string.Empty;

    public DeviceEnrollmentResponseModel()
    {
    }

    public DeviceEnrollmentResponseModel(string certificate, string? subject, string? attestationSource)
    {
        this.Certificate = certificate;
        this.Subject = subject;
        this.AttestationSource = attestationSource;
    }

    [JsonPropertyName("subject")]
    public string? Subject { get; set; }

    [JsonPropertyName("attestationSource")]
    public string? AttestationSource { get; set; }
}

/// <summary>
/// Has no JSON attributes. It rejects a null EKU list but accepts any LifetimeDays value, including
/// zero or negative.
/// </summary>
public class DeviceEnrollmentIssuedContentModel
{
    public DeviceEnrollmentIssuedContentModel(List<string> issuedEKUs, int lifetimeDays)
    {
        ArgumentNullException.ThrowIfNull(issuedEKUs);
        this.IssuedEKUs = issuedEKUs;
        this.LifetimeDays = lifetimeDays;
    }

    public List<string> IssuedEKUs { get; }

    public int LifetimeDays { get; }
}

/// <summary>
/// Response shape for key-material endpoints. Keys for each encryption type
/// are carried as `byte[]` so the JSON serialiser transports them as base64.
/// </summary>
public class DeviceEnrollmentKeyMaterialModel
{
    /// <summary>
    /// JsonConstructor makes the deserializer match each parameter to the property of the same
    /// name. Lists are stored as given, with no null checks.
    /// </summary>
    [JsonConstructor]
    public DeviceEnrollmentKeyMaterialModel(string realm, string accountSID, string samAccountName, int kvno, List<DeviceEnrollmentKeyMaterialEntryModel> keys, List<DeviceEnrollmentForestDomainModel> domains)
    {
        this.Realm = realm;
        this.AccountSID = accountSID;
        this.SAMAccountName = samAccountName;
        this.Kvno = kvno;
        this.Keys = keys;
        this.Domains = domains;
    }

    [JsonPropertyName("Realm")]
    public string Realm { get; }

    [JsonPropertyName("AccountSID")]
    public string AccountSID { get; }

    [JsonPropertyName("SAMAccountName")]
    public string SAMAccountName { get; }

    [JsonPropertyName("Kvno")]
    public int Kvno { get; }

    [JsonPropertyName("Keys")]
    public List<DeviceEnrollmentKeyMaterialEntryModel> Keys { get; }

    [JsonPropertyName("Domains")]
    public List<DeviceEnrollmentForestDomainModel> Domains { get; }
}

public class DeviceEnrollmentKeyMaterialEntryModel
{
    /// <summary>
    /// EncryptionType is a raw int, and nothing here maps it to named encryption types.
    /// </summary>
    [JsonConstructor]
    public DeviceEnrollmentKeyMaterialEntryModel(int encryptionType, byte[] key)
    {
        this.EncryptionType = encryptionType;
        this.Key = key;
    }

    [JsonPropertyName("EncryptionType")]
    public int EncryptionType { get; }

    [JsonPropertyName("Key")]
    public byte[] Key { get; }
}
