/*
 * Holds the JSON-serialized records behind self-service certificate issuance, SCEP challenges and
 * retired CAs, plus a small name and profile-ID pair for agents acting on someone's behalf. Each
 * model has a parameterless constructor for deserialization and one or more constructors that copy
 * fields from related models (a self-service SCEP policy, an Azure AD object, a CA worker record).
 * A self-service certificate record takes its tenant, CA, template and profile IDs from a
 * DBSelfServiceScep, and ACL entries are keyed by the same four values. The JsonPropertyName
 * attributes fix the stored field names independently of the C# property names.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models;

public class BehalfOfAgentsDetails
{
    /// <summary>
    /// Takes the profile ID first and the name second, which is the reverse of the property order
    /// below.
    /// </summary>
    public BehalfOfAgentsDetails(string profileID, string name)
    {
        ProfileID = profileID;
        Name = name;
    }

    /// <summary>
    /// Needed by System.Text.Json, which builds the object empty and then sets Name and ProfileID
    /// from the JSON.
    /// </summary>
    public BehalfOfAgentsDetails() { }

    [JsonPropertyName("Name")] public string? Name { get; set; }

    [JsonPropertyName("ProfileID")] public string? ProfileID { get; set; }
}

public class DBSelfServiceCertificate
{
    public DBSelfServiceCertificate() { }

    /// <summary>
    /// TenantID and UserID come from the signed-in user's claims, while CATenantID, CaID,
    /// TemplateID and ProfileID come from the SCEP policy, so the record links the user's tenant to
    /// the tenant that owns the CA.
    /// </summary>
    public DBSelfServiceCertificate(DBSelfServiceScep scepPolicy, string privateKey, string csr, UserInfoFromClaimsModel userInfo, string thumbprint,
        string friendlyName, string certificatePEM)
    {
        TenantID = userInfo.TenantId;
        UserID = userInfo.UserGuid;
        Thumbprint = thumbprint;
        CaID = scepPolicy.CaID;
        CATenantID = scepPolicy.TenantID;
        TemplateID = scepPolicy.TemplateID;
        ProfileID = scepPolicy.ProfileID;
        CertificatePEM = certificatePEM;
        CertificateFriendly = friendlyName;
        PrivateKeyPEM = privateKey;
        CSR = csr;
        // The expiry is worked out from the time of construction, not read from the certificate:
        // with DurationInDays = 365, a record built now expires 365 days from now, whatever
        // NotAfter the issued certificate carries.
        ExpirationDate = DateTime.UtcNow.AddDays(scepPolicy.DurationInDays);
        PolicyName = scepPolicy.PolicyName;
        UserUPN = userInfo.UserName;
    }

    // Used when revoking and archiving the certificate
    public DBSelfServiceCertificate(DBSelfServiceCertificate existing, string certificatePem, string thumbprint, DateTime expirationDate)
    {
        TenantID = existing.TenantID;
        UserID = existing.UserID;
        Thumbprint = thumbprint;
        CaID = existing.CaID;
        CATenantID = existing.CATenantID;
        TemplateID = existing.TemplateID;
        ProfileID = existing.ProfileID;
        CertificatePEM = certificatePem;
        CertificateFriendly = existing.CertificateFriendly;
        // The key and the CSR are kept only as a pair. If the existing key is blank, both become
        // empty strings, so a CSR is dropped even when one was stored.
        if (!string.IsNullOrWhiteSpace(existing.PrivateKeyPEM))
        {
            PrivateKeyPEM = existing.PrivateKeyPEM;
            CSR = existing.CSR;
        }
        else
        {
            PrivateKeyPEM = string.Empty;
            CSR = string.Empty;
        }
        // The thumbprint, PEM and expiry come from the caller, while every identity and policy
        // field is copied from the existing record.
        ExpirationDate = expirationDate;
        PolicyName = existing.PolicyName;
        UserUPN = existing.UserUPN;
    }

    [JsonPropertyName("TenantID")] public string? TenantID { get; set; }

    [JsonPropertyName("UserID")] public string? UserID { get; set; }

    [JsonPropertyName("Thumbprint")] public string? Thumbprint { get; set; }

    [JsonPropertyName("CaID")] public string? CaID { get; set; }

    [JsonPropertyName("CATenantID")] public string? CATenantID { get; set; }

    [JsonPropertyName("TemplateID")] public string? TemplateID { get; set; }

    [JsonPropertyName("ProfileID")] public string? ProfileID { get; set; }

    [JsonPropertyName("CertificatePEM")] public string? CertificatePEM { get; set; }

    /// <summary>
    /// These four non-nullable strings default to empty so that a JSON document lacking them still
    /// deserializes to "" rather than null.
    /// </summary>
    [JsonPropertyName("CertificateFriendly")]
    public string CertificateFriendly { get; set; } = string.Empty;

    [JsonPropertyName("PrivateKeyPEM")] public string PrivateKeyPEM { get; set; } = string.Empty;

    [JsonPropertyName("CSR")] public string CSR { get; set; } = string.Empty;

    [JsonPropertyName("ExpirationDate")] public DateTime ExpirationDate { get; set; }

    [JsonPropertyName("PolicyName")] public string? PolicyName { get; set; }

    [JsonPropertyName("UserUPN")] public string UserUPN { get; set; } = string.Empty;
}

public class DBSelfServiceAcls
{
    public DBSelfServiceAcls()
    {
    }

    /// <summary>
    /// The CA, template and profile scope come from the self-service profile, and the object fields
    /// come from the directory object. ObjectTenantID is the caller's tenantID, which may differ
    /// from the profile's TenantID.
    /// </summary>
    public DBSelfServiceAcls(AADObjectModel aadObject, DBSelfServiceScep selfServiceProfile, string tenantID)
    {
        TenantID = selfServiceProfile.TenantID;
        CaID = selfServiceProfile.CaID;
        TemplateID = selfServiceProfile.TemplateID;
        ProfileID = selfServiceProfile.ProfileID;

        ObjectID = aadObject.ObjectId;
        ObjectType = aadObject.ObjectType;
        ObjectName = aadObject.FriendlyName;
        ObjectTenantID = tenantID;
    }

    /// <summary>
    /// Sets only the object ID and tenant, so ObjectType stays null and ObjectName keeps its empty
    /// default.
    /// </summary>
    public DBSelfServiceAcls(string objectID, DBSelfServiceScep selfServiceProfile, string objectTenantID)
    {
        TenantID = selfServiceProfile.TenantID;
        CaID = selfServiceProfile.CaID;
        TemplateID = selfServiceProfile.TemplateID;
        ProfileID = selfServiceProfile.ProfileID;

        ObjectID = objectID;
        ObjectTenantID = objectTenantID;
    }

    [JsonPropertyName("TenantID")] public string TenantID { get; set; }

    [JsonPropertyName("CaID")] public string CaID { get; set; }

    [JsonPropertyName("TemplateID")] public string TemplateID { get; set; }

    [JsonPropertyName("ProfileID")] public string ProfileID { get; set; }

    [JsonPropertyName("ObjectID")] public string ObjectID { get; set; }

    /// <summary>
    /// These two stored names are lower camel case, unlike the other fields, so renaming them would
    /// stop existing documents from mapping onto ObjectType and ObjectName.
    /// </summary>
    [JsonPropertyName("objectType")] public string ObjectType { get; set; }

    [JsonPropertyName("objectName")] public string ObjectName { get; set; } = string.Empty;

    [JsonPropertyName("ObjectTenantID")] public string ObjectTenantID { get; set; }
}

public class DBScepChallenge
{
    public DBScepChallenge()
    {
    }

    /// <summary>
    /// Used is left false here, so a challenge built with this overload starts out unused.
    /// </summary>
    public DBScepChallenge(string caid, string challenge)
    {
        CAID = caid;
        Challenge = challenge;
    }

    public DBScepChallenge(string caid, string challenge, bool used)
    {
        CAID = caid;
        Challenge = challenge;
        Used = used;
    }

    /// <summary>
    /// Also records the request and its requester. When these are not supplied, both stay as empty
    /// strings.
    /// </summary>
    public DBScepChallenge(string caid, string challenge, string certRequest, string certRequestor, bool used)
    {
        CAID = caid;
        Challenge = challenge;
        CertRequest = certRequest;
        CertRequestor = certRequestor;
        Used = used;
    }

    [JsonPropertyName("CertRequest")] public string CertRequest { get; set; } = string.Empty;

    [JsonPropertyName("CertRequestor")] public string CertRequestor { get; set; } = string.Empty;

    [JsonPropertyName("CAID")] public string CAID { get; set; }

    [JsonPropertyName("Challenge")] public string Challenge { get; set; }

    [JsonPropertyName("Used")] public bool Used { get; set; }

    /// <summary>
    /// The default is 1200 minutes, that is 20 hours after the object is created. On
    /// deserialization the stored value replaces it, but a document without ExpiryDate gets 20
    /// hours from the time it is read.
    /// </summary>
    [JsonPropertyName("ExpiryDate")] public DateTimeOffset ExpiryDate { get; set; } = DateTimeOffset.UtcNow.AddMinutes(1200);
}

public class DBRetiredCAModel
{
    public DBRetiredCAModel()
    {
    }

    /// <summary>
    /// Copies a live CA worker record field for field into its retired form.
    /// </summary>
    public DBRetiredCAModel(DBCALocalWorkerModel dBCA)
    {
        TenantID = dBCA.TenantID;
        CAID = dBCA.CAID;
        WorkerID = dBCA.WorkerID;
        SubID = dBCA.SubID;
        CALocation = dBCA.CALocation;
        CAKeyType = dBCA.CAKeyType;
        CAHashing = dBCA.CAHashing;
        Organization = dBCA.Organization;
        OrganizationUnit = dBCA.OrganizationUnit;
        CommonName = dBCA.CommonName;
        CountryCode = dBCA.CountryCode;
        AKVTenantID = dBCA.AKVTenantID;
        KeyLocation = dBCA.KeyLocation;
        PublicKey = dBCA.PublicKey;
        CACertificate = dBCA.CACertificate;
        CloudProvider = dBCA.CloudProvider;
        // The source ExpiryDate is read through .Value, so it must hold a value when a CA is
        // retired.
        ExpiryDate = dBCA.ExpiryDate.Value;
        CRLRealLocation = dBCA.CRLRealLocation;
        CertRealLocation = dBCA.CertRealLocation;
        CertFriendlyURL = dBCA.CertFriendlyURL;
        CRLFriendlyURL = dBCA.CRLFriendlyURL;
        ParentCAID = dBCA.ParentCAID;
        ParentCert = dBCA.ParentCert;
        LocalParent = dBCA.LocalParent;
        OCSPEnabled = dBCA.OCSPEnabled;
        SubjectAltNames = dBCA.SubjectAltNames;
    }

    /// <summary>
    /// Without defaults, any of these properties is null after deserialization if the JSON omits
    /// it.
    /// </summary>
    [JsonPropertyName("TenantID")] public string TenantID { get; set; }

    [JsonPropertyName("CAID")] public string CAID { get; set; }

    [JsonPropertyName("SubID")] public string SubID { get; set; }

    [JsonPropertyName("CALocation")] public string CALocation { get; set; }

    [JsonPropertyName("WorkerID")] public string WorkerID { get; set; }

    [JsonPropertyName("CAKeyType")] public string CAKeyType { get; set; }

    [JsonPropertyName("CAHashing")] public string CAHashing { get; set; }

    [JsonPropertyName("Organization")]
    public string Organization { get; set; } = string.Empty;

    [JsonPropertyName("OrganizationUnit")]
    public string OrganizationUnit { get; set; } = string.Empty;

    [JsonPropertyName("CommonName")] public string CommonName { get; set; }

    [JsonPropertyName("CountryCode")]
    public string CountryCode { get; set; } = string.Empty;

    [JsonPropertyName("AKVTenantID")] public string AKVTenantID { get; set; }

    [JsonPropertyName("KeyLocation")] public string KeyLocation { get; set; }

    [JsonPropertyName("PublicKey")] public string PublicKey { get; set; }

    [JsonPropertyName("CACertificate")] public string CACertificate { get; set; }

    [JsonPropertyName("CloudProvider")] public string CloudProvider { get; set; }

    [JsonPropertyName("ExpiryDate")] public DateTime ExpiryDate { get; set; }

    [JsonPropertyName("CRLRealLocation")]
    public string CRLRealLocation { get; set; } = string.Empty;

    [JsonPropertyName("CertRealLocation")]
    public string CertRealLocation { get; set; } = string.Empty;

    [JsonPropertyName("CertFriendlyURL")]
    public string CertFriendlyURL { get; set; } = string.Empty;

    [JsonPropertyName("CRLFriendlyURL")]
    public string CRLFriendlyURL { get; set; } = string.Empty;

    [JsonPropertyName("ParentCAID")] public string ParentCAID { get; set; } = string.Empty;

    [JsonPropertyName("ParentCert")] public string ParentCert { get; set; } = string.Empty;

    [JsonPropertyName("LocalParent")] public bool LocalParent { get; set; }

    [JsonPropertyName("OCSPEnabled")] public bool OCSPEnabled { get; set; }

    [JsonPropertyName("SubjectAltNames")]
    public string SubjectAltNames { get; set; } = string.Empty;
}
