using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

#region Cert Requests (Entra ID)
/// <summary>
/// Request body for issuing a certificate against a stored self-service profile. The JSON names
/// equal the property names, so renaming a C# property leaves the wire format alone, but editing a
/// JsonPropertyName string breaks any client sending these fields. SelfServiceProfile starts as
/// null! and stays null until deserialisation or a caller sets it.
/// </summary>
public class SelfServiceCertRequest
{
    [JsonPropertyName("SelfServiceProfile")]
    public DBSelfServiceScep SelfServiceProfile { get; set; } = null!;
    /// <summary>
    /// CSR defaults to null while PrivateKey defaults to an empty string, so code testing whether
    /// either was supplied needs a null check for one and an emptiness check for the other.
    /// </summary>
    [JsonPropertyName("CSR")]
    public string? CSR { get; set; } = null;
    [JsonPropertyName("PrivateKey")]
    public string PrivateKey { get; set; } = string.Empty;
    [JsonPropertyName("CertificateName")]
    public string? CertificateName { get; set; } = null;
    [JsonPropertyName("SaveCertInEZCA")]
    public bool SaveCertInEZCA { get; set; } = false;
    [JsonPropertyName("AutoRotate")]
    public bool AutoRotate { get; set; } = false;
    /// <summary>
    /// 80 is used whenever the JSON omits the field; the plain int type means no range is applied
    /// here, so whatever number arrives is passed on as is.
    /// </summary>
    [JsonPropertyName("AutoRotateThreshold")]
    public int AutoRotateThreshold { get; set; } = 80;
}

/// <summary>
/// Same fields and JSON names as SelfServiceCertRequest, except that the profile is a
/// SelfServiceGuestDetails; when adding a field to one request type, add it to the other so both
/// serialize alike.
/// </summary>
public class GuestSelfServiceCertRequest
{
    [JsonPropertyName("SelfServiceProfile")]
    public SelfServiceGuestDetails SelfServiceProfile { get; set; } = null!;
    [JsonPropertyName("CSR")]
    public string? CSR { get; set; } = null;
    [JsonPropertyName("PrivateKey")]
    public string PrivateKey { get; set; } = string.Empty;
    [JsonPropertyName("CertificateName")]
    public string? CertificateName { get; set; } = null;
    [JsonPropertyName("SaveCertInEZCA")]
    public bool SaveCertInEZCA { get; set; } = false;
    [JsonPropertyName("AutoRotate")]
    public bool AutoRotate { get; set; } = false;
    [JsonPropertyName("AutoRotateThreshold")]
    public int AutoRotateThreshold { get; set; } = 80;
}
#endregion

#region Web Models
/// <summary>
/// Bundles a stored profile with its guest profiles, ACLs, SANs, EKU choices and a key-usage
/// checklist. The two non-default constructors differ in what they fill: the existing-profile one
/// builds only KeyUsages, while the template one builds EKUs and KeyUsages and seeds the profile's
/// identifiers.
/// </summary>
public class SelfServiceProfileModel
{
    [JsonPropertyName("SelfServiceProfile")]
    public DBSelfServiceScep SelfServiceProfile { get; set; } = new();
    [JsonPropertyName("GuestProfiles")]
    public List<SelfServiceGuestModel> GuestProfiles { get; set; } = new List<SelfServiceGuestModel>();
    [JsonPropertyName("Acls")]
    public List<DBSelfServiceAcls> Acls { get; set; } = new List<DBSelfServiceAcls>();
    [JsonPropertyName("Sans")]
    public List<SubjectAlternateNameModel> Sans { get; set; } = new();
    [JsonPropertyName("EKUs")]
    public List<EKUModel> EKUs { get; set; } = new();
    [JsonPropertyName("KeyUsages")]
    public List<APIResultModel> KeyUsages { get; set; } = new();

    /// <summary>
    /// Leaves every list empty and SelfServiceProfile as a fresh default instance; System.Text.Json
    /// uses this public parameterless constructor when deserialising.
    /// </summary>
    public SelfServiceProfileModel()
    { }

    /// <summary>
    /// Turns the profile's comma-separated KeyUsages string into one entry per allowed usage,
    /// flagged true when that usage appears in the string. EKUs and Sans are not filled here and
    /// stay empty.
    /// </summary>
    public SelfServiceProfileModel(DBSelfServiceScep selfServiceScep)
    {
        // When showing existing profile
        SelfServiceProfile = selfServiceScep;
        if (!string.IsNullOrWhiteSpace(selfServiceScep.KeyUsages))
        {
            // Only the whole string is trimmed, not each piece, and the match below is exact and
            // case-sensitive. "Digital Signature" flags that usage, but ", Digital Signature"
            // after another usage yields a piece with a leading space that matches nothing. Stored
            // names absent from ALLOWEDKEYUSAGES are dropped from the list.
            string[] existingKeyUsages = selfServiceScep.KeyUsages.Trim().Split(',');
            foreach (var keyUsage in ELDETRAConstants.ALLOWEDKEYUSAGES)
            {
                KeyUsages.Add(new APIResultModel(existingKeyUsages.Any(x => !string.IsNullOrWhiteSpace(x) && x.Equals(keyUsage)), keyUsage));
            }
        }
        else
        {
            // With nothing stored, every allowed usage is still listed, all unflagged, so
            // KeyUsages has the same length and order in both branches.
            foreach (var keyUsage in ELDETRAConstants.ALLOWEDKEYUSAGES)
            {
                KeyUsages.Add(new APIResultModel(false, keyUsage));
            }
        }
    }

    /// <summary>
    /// Builds defaults for a new profile from a CA template: the tenant, CA and template IDs are
    /// copied, and a new GUID string becomes the profile ID, so each call yields a different ID.
    /// </summary>
    public SelfServiceProfileModel(TemplateDetailsModel templateDetails)
    {
        // When creating new profile
        SelfServiceProfile.TenantID = templateDetails.TenantID;
        SelfServiceProfile.CaID = templateDetails.CAID;
        SelfServiceProfile.TemplateID = templateDetails.TemplateID;
        SelfServiceProfile.ProfileID = Guid.NewGuid().ToString();
        // Caps the default lifetime at 365 days. A template maximum of 730 gives 365, one of 90
        // gives 90, and a zero or negative maximum passes through unchanged.
        SelfServiceProfile.DurationInDays = Math.Min(365, templateDetails.MaxCertLifeDays);
        if (templateDetails.EKUs.Any())
        {
            // Keeps the AVAILABLEEKUS entries whose Oid appears in the template's list, in
            // AVAILABLEEKUS order rather than template order. Template OIDs with no matching entry
            // are ignored.
            EKUs = ELDETRAConstants.AVAILABLEEKUS.Where(i => templateDetails!.EKUs!.Any(x => x.Equals(i.Oid))).ToList();
            // Falls back to the full list when no template OID matched, for example a template
            // naming only unrecognised OIDs, or when the template includes the AnyEKU OID, even
            // alongside specific ones.
            if (!EKUs.Any() || templateDetails!.EKUs!.Any(i => i.Equals(ELDETRAConstants.AnyEKU.Oid)))
            {
                EKUs = ELDETRAConstants.AVAILABLEEKUS.ToList();
            }
        }
        else
        {
            // A template with no EKUs is treated the same as an unrestricted one. ToList gives a
            // new list, so the AddRange below never changes AVAILABLEEKUS itself.
            EKUs = ELDETRAConstants.AVAILABLEEKUS.ToList();
        }
        if (templateDetails!.CustomEKUs.Any())
        {
            // Custom EKUs are appended after the standard ones with no duplicate check, so an OID
            // present in both lists appears twice.
            EKUs!.AddRange(templateDetails!.CustomEKUs);
        }
        // Each entry is wrapped in a new EKUModel, and Selected is set on those new instances, not
        // on the objects taken from AVAILABLEEKUS. Only the entry whose Oid equals the client
        // authentication OID (ordinal comparison) starts selected; if that OID was filtered out,
        // nothing is preselected.
        var res = new List<EKUModel>();
        foreach (var eku in EKUs)
        {
            var newEKU = new EKUModel(eku);
            newEKU.Selected = String.Equals(newEKU.Oid, ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid, StringComparison.Ordinal);
            res.Add(newEKU);
        }
        EKUs = res;
        foreach (var keyUsage in ELDETRAConstants.ALLOWEDKEYUSAGES)
        {
            // Only "Digital Signature" starts flagged. The literal must match an ALLOWEDKEYUSAGES
            // entry exactly, or every usage starts unflagged.
            KeyUsages.Add(new APIResultModel(keyUsage == "Digital Signature", keyUsage));
        }
    }
}

/// <summary>
/// A guest profile paired with its ACL entries; Acls starts empty for every constructor here.
/// </summary>
public class SelfServiceGuestModel
{
    [JsonPropertyName("GuestProfile")]
    public DBSelfServiceGuest GuestProfile { get; set; } = new();
    [JsonPropertyName("Acls")]
    public List<DBSelfServiceAcls> Acls { get; set; } = new List<DBSelfServiceAcls>();

    public SelfServiceGuestModel()
    { }

    public SelfServiceGuestModel(DBSelfServiceGuest selfServiceGuest)
    {
        GuestProfile = selfServiceGuest;
    }

    /// <summary>
    /// Links a new guest profile to its parent by copying the parent's CA, template and profile
    /// IDs; every other guest field keeps its default.
    /// </summary>
    public SelfServiceGuestModel(DBSelfServiceScep selfServiceScep)
    {
        GuestProfile.CaID = selfServiceScep.CaID;
        GuestProfile.TemplateID = selfServiceScep.TemplateID;
        GuestProfile.ProfileID = selfServiceScep.ProfileID;
    }
}

public class SubjectAlternateNameModel
{
    [JsonPropertyName("SanType")]
    public string SanType { get; set; } = "DNS";
    [JsonPropertyName("SanValue")]
    public string SanValue { get; set; } = string.Empty;

    public SubjectAlternateNameModel()
    { }

    public SubjectAlternateNameModel(string type, string value)
    {
        SanType = type;
        SanValue = value;
    }
}
#endregion

#region Wifi Models
public class ShieldCACertificateModel
{
    [JsonPropertyName("CAID")]
    public string CAID { get; set; } = string.Empty;
    [JsonPropertyName("WorkerID")]
    public string WorkerID { get; set; } = string.Empty;
    [JsonPropertyName("CertificatePEM")]
    public string CertificatePEM { get; set; } = string.Empty;
    [JsonPropertyName("Status")]
    public string Status { get; set; } = string.Empty;
    [JsonPropertyName("Location")]
    public string Location { get; set; } = string.Empty;

    /// <summary>
    /// Marks the parameterless constructor as the one the deserializer uses, since a parameterised
    /// constructor also exists.
    /// </summary>
    [JsonConstructor]
    public ShieldCACertificateModel()
    { }

    public ShieldCACertificateModel(string caID, string workerID, string certificatePEM, string status, string location)
    {
        CAID = caID;
        WorkerID = workerID;
        CertificatePEM = certificatePEM;
        Status = status;
        Location = location;
    }
}

public class ShieldNetworkSCEPDetailsModel
{
    [JsonPropertyName("IntuneSCEPURL")]
    public string IntuneSCEPURL { get; set; } = string.Empty;
    [JsonPropertyName("StaticSCEPURL")]
    public string StaticSCEPURL { get; set; } = string.Empty;
    /// <summary>
    /// Stays null until set by the parameterised constructor or by deserialisation.
    /// </summary>
    [JsonPropertyName("CATemplate")]
    public TemplateDetailsModel CATemplate { get; set; } = null!;

    [JsonConstructor]
    public ShieldNetworkSCEPDetailsModel()
    { }

    public ShieldNetworkSCEPDetailsModel(string intuneSCEPURL, string staticSCEPURL, TemplateDetailsModel caTemplate)
    {
        IntuneSCEPURL = intuneSCEPURL;
        StaticSCEPURL = staticSCEPURL;
        CATemplate = caTemplate;
    }
}

/// <summary>
/// Everything needed to show a subscription's Wi-Fi profiles. The NewProfileCertificateDefaults
/// default comes from the parameterless SelfServiceProfileModel constructor, so its EKUs and
/// KeyUsages are empty unless the caller passes one built from a template.
/// </summary>
public class ShieldWifiProfilesModel
{
    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; } = string.Empty;
    [JsonPropertyName("SelfServiceDownloadURL")]
    public string SelfServiceDownloadURL { get; set; } = string.Empty;
    [JsonPropertyName("Profiles")]
    public List<ShieldWifiProfileModel> Profiles { get; set; } = new List<ShieldWifiProfileModel>();
    [JsonPropertyName("NetworkPolicies")]
    public List<ShieldNetworkPolicyOptionModel> NetworkPolicies { get; set; } = new List<ShieldNetworkPolicyOptionModel>();
    [JsonPropertyName("NewProfileCertificateDefaults")]
    public SelfServiceProfileModel NewProfileCertificateDefaults { get; set; } = new();

    [JsonConstructor]
    public ShieldWifiProfilesModel()
    { }

    /// <summary>
    /// Assigns the passed lists and model by reference, so later changes a caller makes to them are
    /// visible through this object.
    /// </summary>
    public ShieldWifiProfilesModel(string subscriptionID, string selfServiceDownloadURL, List<ShieldWifiProfileModel> profiles, List<ShieldNetworkPolicyOptionModel> networkPolicies, SelfServiceProfileModel newProfileCertificateDefaults)
    {
        SubscriptionID = subscriptionID;
        SelfServiceDownloadURL = selfServiceDownloadURL;
        Profiles = profiles;
        NetworkPolicies = networkPolicies;
        NewProfileCertificateDefaults = newProfileCertificateDefaults;
    }
}

public class ShieldSelfServiceProfileReference
{
    [JsonPropertyName("CAID")]
    public string CAID { get; set; } = string.Empty;
    [JsonPropertyName("ProfileID")]
    public string ProfileID { get; set; } = string.Empty;

    [JsonConstructor]
    public ShieldSelfServiceProfileReference()
    { }

    public ShieldSelfServiceProfileReference(string caID, string profileID)
    {
        CAID = caID;
        ProfileID = profileID;
    }
}

/// <summary>
/// A selectable network policy. With the defaults, a policy is visible, joins automatically and
/// reports "WPA3 Enterprise" until values are copied from a stored record.
/// </summary>
public class ShieldNetworkPolicyOptionModel
{
    [JsonPropertyName("PolicyID")]
    public string PolicyID { get; set; } = string.Empty;
    [JsonPropertyName("PolicyName")]
    public string PolicyName { get; set; } = string.Empty;
    [JsonPropertyName("SSID")]
    public string SSID { get; set; } = string.Empty;
    [JsonPropertyName("HiddenSSID")]
    public bool HiddenSSID { get; set; } = false;
    [JsonPropertyName("ConnectAutomatically")]
    public bool ConnectAutomatically { get; set; } = true;
    [JsonPropertyName("SecurityType")]
    public string SecurityType { get; set; } = "WPA3 Enterprise";

    [JsonConstructor]
    public ShieldNetworkPolicyOptionModel()
    { }

    public ShieldNetworkPolicyOptionModel(DBShieldNetworkProfile dbNetworkProfile)
    {
        PolicyID = dbNetworkProfile.PolicyID;
        PolicyName = dbNetworkProfile.PolicyName;
        SSID = dbNetworkProfile.SSID;
        HiddenSSID = dbNetworkProfile.HiddenSSID;
        ConnectAutomatically = dbNetworkProfile.ConnectAutomatically;
        // The security type comes from the record's GetSecurityType method, while the other fields
        // are copied property by property.
        SecurityType = dbNetworkProfile.GetSecurityType();
    }
}

/// <summary>
/// One Wi-Fi profile. Policy identity and subscription come from the stored network profile, while
/// the per-profile settings come from separate arguments.
/// </summary>
public class ShieldWifiProfileModel
{
    [JsonPropertyName("ProfileID")]
    public string ProfileID { get; set; } = string.Empty;
    [JsonPropertyName("PolicyID")]
    public string PolicyID { get; set; } = string.Empty;
    [JsonPropertyName("PolicyName")]
    public string PolicyName { get; set; } = string.Empty;
    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; } = string.Empty;
    [JsonPropertyName("ProfileName")]
    public string ProfileName { get; set; } = string.Empty;
    [JsonPropertyName("SSID")]
    public string SSID { get; set; } = string.Empty;
    [JsonPropertyName("HiddenSSID")]
    public bool HiddenSSID { get; set; } = false;
    [JsonPropertyName("SecurityType")]
    public string SecurityType { get; set; } = string.Empty;
    [JsonPropertyName("AutoJoin")]
    public bool AutoJoin { get; set; } = true;
    [JsonPropertyName("CyretroConnectSpecificVLAN")]
    public string CyretroConnectSpecificVLAN { get; set; } = string.Empty;
    [JsonPropertyName("CyretroConnectEnabled")]
    public bool CyretroConnectEnabled { get; set; } = false;
    [JsonPropertyName("AssignToAllLicensedUsers")]
    public bool AssignToAllLicensedUsers { get; set; } = true;
    [JsonPropertyName("AssignedObjects")]
    public List<AADObjectModel> AssignedObjects { get; set; } = new();
    [JsonPropertyName("SelfServiceProfile")]
    public SelfServiceProfileModel SelfServiceProfile { get; set; } = new();
    [JsonPropertyName("SavedInServer")]
    public bool SavedInServer { get; set; } = false;

    [JsonConstructor]
    public ShieldWifiProfileModel()
    { }

    /// <summary>
    /// Arguments are positional and several are adjacent bools or strings in an order that differs
    /// from the assignments below (cyretroConnectEnabled and savedInServer come after
    /// selfServiceProfile), so swapped arguments compile silently. SecurityType is taken from the
    /// securityType argument, not from dbNetworkProfile.
    /// </summary>
    public ShieldWifiProfileModel(DBShieldNetworkProfile dbNetworkProfile, string profileID, string profileName, string securityType, string ssid, bool autoJoin, bool hiddenSSID, bool assignToAllLicensedUsers, string cyretroConnectSpecificVLAN, List<AADObjectModel> assignedObjects, SelfServiceProfileModel selfServiceProfile, bool cyretroConnectEnabled, bool savedInServer)
    {
        PolicyID = dbNetworkProfile.PolicyID;
        PolicyName = dbNetworkProfile.PolicyName;
        SubscriptionID = dbNetworkProfile.SubscriptionID;
        ProfileID = profileID;
        SSID = ssid;
        AutoJoin = autoJoin;
        HiddenSSID = hiddenSSID;
        CyretroConnectSpecificVLAN = cyretroConnectSpecificVLAN;
        AssignToAllLicensedUsers = assignToAllLicensedUsers;
        ProfileName = profileName;
        SecurityType = securityType;
        AssignedObjects = assignedObjects;
        SelfServiceProfile = selfServiceProfile;
        CyretroConnectEnabled = cyretroConnectEnabled;
        SavedInServer = savedInServer;
    }
}
#endregion

#region SIEM Models
/// <summary>
/// An audit event about a CA. String properties have no initialisers, so with the parameterless
/// constructor they stay null until set. DateRequested is stamped with the UTC time at
/// construction, which deserialisation replaces when the JSON carries a value.
/// </summary>
public class SIEMCAModel
{
    [JsonPropertyName("EventID")]
    public int EventID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("Requester")]
    public string Requester { get; set; }
    [JsonPropertyName("CAFriendlyName")]
    public string CAFriendlyName { get; set; }
    [JsonPropertyName("Action")]
    public string Action { get; set; }
    [JsonPropertyName("EventSummary")]
    public string EventSummary { get; set; }
    [JsonPropertyName("RootCACertificate")]
    public string RootCACertificate { get; set; }
    [JsonPropertyName("ObjectChanged")]
    public string ObjectChanged { get; set; }
    [JsonPropertyName("DateRequested")]
    public DateTime DateRequested { get; set; } = DateTime.UtcNow;

    public SIEMCAModel()
    { }

    public SIEMCAModel(int eventID, string requester, DBCAModel mainCA, string action, string summary, string objectChanged, string parentCert)
    {
        EventID = eventID;
        CAID = mainCA.CAID;
        Requester = requester;
        CAFriendlyName = mainCA.CAFriendlyName;
        Action = action;
        EventSummary = summary;
        // The parentCert argument is what lands in RootCACertificate.
        RootCACertificate = parentCert;
        ObjectChanged = objectChanged;
    }
}

/// <summary>
/// An audit event about a single certificate; DateRequested takes the UTC construction time, as in
/// SIEMCAModel.
/// </summary>
public class SIEMX509Action
{
    [JsonPropertyName("EventID")]
    public int EventID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("SubjectName")]
    public string SubjectName { get; set; }
    [JsonPropertyName("Thumbprint")]
    public string Thumbprint { get; set; }
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; }
    [JsonPropertyName("CertificatePEM")]
    public string CertificatePEM { get; set; }
    [JsonPropertyName("Requester")]
    public string Requester { get; set; }
    [JsonPropertyName("CAFriendlyName")]
    public string CAFriendlyName { get; set; }
    [JsonPropertyName("CertLocationType")]
    public string? CertLocationType { get; set; }
    [JsonPropertyName("CertLocation")]
    public string? CertLocation { get; set; }
    [JsonPropertyName("CertNameAtLocation")]
    public string? CertNameAtLocation { get; set; }
    [JsonPropertyName("Action")]
    public string Action { get; set; }
    [JsonPropertyName("EventSummary")]
    public string EventSummary { get; set; }
    [JsonPropertyName("DateRequested")]
    public DateTime DateRequested { get; set; } = DateTime.UtcNow;

    public SIEMX509Action()
    { }

    /// <summary>
    /// Built from a stored certificate record; the record's Domain becomes SubjectName, and the
    /// event ID, action and summary come from the caller.
    /// </summary>
    public SIEMX509Action(DBSSLCertsRecordModel certAudit, string action, int eventID, string summary, string requester)
    {
        CAID = certAudit.CAID;
        SubjectName = certAudit.Domain;
        Thumbprint = certAudit.Thumbprint;
        TemplateID = certAudit.TemplateID;
        CertificatePEM = certAudit.CertificatePEM;
        Requester = requester;
        CAFriendlyName = certAudit.CAFriendlyName;
        CertLocationType = certAudit.CertLocationType;
        CertLocation = certAudit.CertLocation;
        CertNameAtLocation = certAudit.CertNameAtLocation;
        Action = action;
        EventSummary = summary;
        EventID = eventID;
    }

    /// <summary>
    /// A denial event for a rejected request. The event ID is fixed at 4888, Action is "Deny", and
    /// the reason is prefixed with "Certificate request denied: ". Thumbprint, CertificatePEM and
    /// the location fields are left null.
    /// </summary>
    public SIEMX509Action(CertificateCreateRequestModel certificateRequest, string reason, string requester, DBCAModel mainCA)
    {
        EventID = 4888;
        CAID = certificateRequest.CAID;
        SubjectName = certificateRequest.SubjectName;
        TemplateID = certificateRequest.TemplateID;
        Requester = requester;
        CAFriendlyName = mainCA.CAFriendlyName;
        Action = "Deny";
        EventSummary = $"Certificate request denied: {reason}";
    }

    /// <summary>
    /// Same denial event for the V2 request model; keep both constructors in step when changing the
    /// event ID, action or summary text.
    /// </summary>
    public SIEMX509Action(CertificateCreateRequestV2Model certificateRequest, string reason, string requester, DBCAModel mainCA)
    {
        EventID = 4888;
        CAID = certificateRequest.CAID;
        SubjectName = certificateRequest.SubjectName;
        TemplateID = certificateRequest.TemplateID;
        Requester = requester;
        CAFriendlyName = mainCA.CAFriendlyName;
        Action = "Deny";
        EventSummary = $"Certificate request denied: {reason}";
    }
}
#endregion

#region Signing Certificates
/// <summary>
/// Request body for a signing certificate. CertificateDurationInDays is 0 when the JSON omits it,
/// and CertificateLocationType defaults to "Smart Card". SubjectNameDetails, SubjectAlternateNames
/// and CertificatePolicies may be null, while EKUs and KeyUsages default to empty lists, so readers
/// need a null check for the first three.
/// </summary>
public class SigningCertificateRequest
{
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; } = string.Empty;
    [JsonPropertyName("CSR")]
    public string? CSR { get; set; } = null;
    [JsonPropertyName("CAID")]
    public string? CAID { get; set; } = null;
    [JsonPropertyName("AuthCert")]
    public string AuthCert { get; set; } = string.Empty;
    [JsonPropertyName("CertificateDurationInDays")]
    public int CertificateDurationInDays { get; set; }
    [JsonPropertyName("CertificateLocation")]
    public string CertificateLocation { get; set; } = string.Empty;
    [JsonPropertyName("CertificateLocationType")]
    public string CertificateLocationType { get; set; } = "Smart Card";
    [JsonPropertyName("CertificateNameAtLocation")]
    public string CertificateNameAtLocation { get; set; } = string.Empty;
    [JsonPropertyName("SubjectNameDetails")]
    public SubjectNameDetails? SubjectNameDetails { get; set; }
    [JsonPropertyName("SubjectAlternateNames")]
    public List<SubjectAltValue>? SubjectAlternateNames { get; set; }
    [JsonPropertyName("EKUs")]
    public List<string> EKUs { get; set; } = new List<string>();
    [JsonPropertyName("KeyUsages")]
    public List<string> KeyUsages { get; set; } = new List<string>();
    [JsonPropertyName("CertificatePolicies")]
    public List<CertificatePolicyModel>? CertificatePolicies { get; set; }
}
#endregion
