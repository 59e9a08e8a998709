/*
 * Plain data models for certificate authorities, ACME agents, key vaults, billing, domain ACLs and
 * dashboard charts, most of which are serialized with System.Text.Json under JSON names that match
 * their property names. The classes hold no shared state; their constructors only copy identifiers
 * and settings from related models, so building one record from another is the main way data moves
 * between them. Audit records follow this pattern: DBCAChangeAuditObject gathers before and after
 * snapshots of a CA, its templates, domains, ACLs, locations, IP lists and OCSP lists, and
 * DBCAChangeAudit stores that snapshot as one JSON string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Certificate policy entry with three optional parts, each of which stays null when absent
    /// from the JSON.
    /// </summary>
    public class CertificatePolicyModel
    {
        [JsonPropertyName("OID")]
        public string? OID { get; set; }
        [JsonPropertyName("CSP")]
        public string? CSP { get; set; }
        [JsonPropertyName("ExplicitText")]
        public string? ExplicitText { get; set; }
    }
    /// <summary>
    /// One subject alternative name, identified by its text together with a numeric type code.
    /// </summary>
    public class SubjectAltValue
    {
        [JsonPropertyName("ValueSTR")]
        public string ValueSTR { get; set; } = String.Empty;

        /// <summary>
        /// Parameterless constructor for the JSON deserializer; SubjectAltType stays 0 until the
        /// JSON sets it.
        /// </summary>
        public SubjectAltValue()
        {

        }

        /// <summary>
        /// Example: new SubjectAltValue("a.example") has type 2, so it equals new
        /// SubjectAltValue("a.example", 2).
        /// </summary>
        public SubjectAltValue(string value)
        {
            SubjectAltType = 2; //default to a DNS type
            ValueSTR = value;
        }

        public SubjectAltValue(string value, int valType)
        {
            SubjectAltType = valType;
            ValueSTR = value;
        }

        [JsonPropertyName("SubjectAltType")]
        public int SubjectAltType { get; set; }

        /// <summary>
        /// Two values are equal only when both the text and the type code match, using ordinal
        /// string comparison, so the same text under two type codes counts as two entries. The "as"
        /// cast makes any other type or null compare unequal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            var value = obj as SubjectAltValue;
            return value != null && value.ValueSTR == ValueSTR && value.SubjectAltType == SubjectAltType;
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal values land in the same bucket
        /// and a HashSet or Dictionary keeps just one copy of duplicates.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(ValueSTR, SubjectAltType);
    }

    

    /// <summary>
    /// Counters and chart data for a dashboard. Each chart property starts as an empty chart object
    /// rather than null, so a caller can read its arrays without first checking the chart itself.
    /// </summary>
    public class DashboardModel
    {
        [JsonPropertyName("ActiveCerts")]
        public long ActiveCerts { get; set; }
        [JsonPropertyName("RevokedCerts")]
        public long RevokedCerts { get; set; }
        [JsonPropertyName("RegisteredDomains")]
        public long RegisteredDomains { get; set; }
        [JsonPropertyName("CertsExpiring15Days")]
        public long CertsExpiring15Days { get; set; }
        [JsonPropertyName("CAByStatus")]
        public DashboardChartModel CAByStatus { get; set; } = new DashboardChartModel();
        [JsonPropertyName("CAByKeyType")]
        public DashboardChartModel CAByKeyType { get; set; } = new DashboardChartModel();
        [JsonPropertyName("CertsByCreation")]
        public DashboardChartModel CertsByCreation { get; set; } = new DashboardChartModel();
        [JsonPropertyName("CertAutoRenew")]
        public DashboardChartModel CertAutoRenew { get; set; } = new DashboardChartModel();
      }
    /// <summary>
    /// Chart values and their labels as two separate arrays. Nothing here ties their lengths
    /// together, and either one may be null.
    /// </summary>
    public class DashboardChartModel
    {
        [JsonPropertyName("Data")]
        public double[]? Data { get; set; }
        [JsonPropertyName("Labels")]
        public string[]? Labels { get; set; }
    }
    /// <summary>
    /// Audit row for a change to an ACME agent. It keeps the old and new values as plain strings
    /// supplied by the caller.
    /// </summary>
    public class DBACMEAgentAuditModel
    {
        public string TenantID { get; set; }
        public string SUBID { get; set; }
        public string CAID { get; set; }
        /// <summary>
        /// Stamped from the local clock when the object is built, unlike the UTC stamps used by
        /// DBAKVAudit and DBCAChangeAudit.
        /// </summary>
        public DateTime CreateDate { get; set; } = DateTime.Now;
        public string ActionMade { get; set; } = string.Empty;
        public string Requester { get; set; } = string.Empty;
        public string OldValue { get; set; } = string.Empty;
        public string NewValue { get; set; } = string.Empty;

        public DBACMEAgentAuditModel() { }
        /// <summary>
        /// Copies the tenant, subscription and CA identifiers from the agent so the row can be
        /// matched back to it. Any of these is null if the agent's value is null.
        /// </summary>
        public DBACMEAgentAuditModel(DBACMEAgentModel agent, string action, string userName, string oldValue, string newValue)
        {
            TenantID = agent.TenantID;
            SUBID = agent.SUBID;
            CAID = agent.CAID;
            ActionMade = action;
            Requester = userName;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
    /// <summary>
    /// An ACME agent bound to one CA, with a URL and a flag for health testing.
    /// </summary>
    public class DBACMEAgentModel
    {
        [JsonPropertyName("URL")]
        public string URL { get; set; } = String.Empty;
        [JsonPropertyName("TestHealth")]
        public bool TestHealth { get; set; } = true;

        public DBACMEAgentModel() { }
        /// <summary>
        /// Fills in only the CA and subscription IDs. TenantID, CertSubjectName and Name stay null,
        /// URL stays empty and TestHealth stays true.
        /// </summary>
        public DBACMEAgentModel(CADetailInformationModel caInfo)
        {
            CAID = caInfo.CAID;
            SUBID = caInfo.SUBID;
        }
        /// <summary>
        /// Copy constructor covering all seven properties, so changing the copy does not change the
        /// source agent's properties.
        /// </summary>
        public DBACMEAgentModel(DBACMEAgentModel agent)
        {
            TenantID = agent.TenantID;
            CAID = agent.CAID;
            SUBID = agent.SUBID;
            CertSubjectName = agent.CertSubjectName;
            Name = agent.Name;
            URL = agent.URL;
            TestHealth = agent.TestHealth;
        }

        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }
        [JsonPropertyName("SUBID")]
        public string? SUBID { get; set; }
        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }
        [JsonPropertyName("CertSubjectName")]
        public string? CertSubjectName { get; set; }
        [JsonPropertyName("Name")]
        public string? Name { get; set; }
    }
    /// <summary>
    /// Audit row for an action on a key vault. Its key is a new GUID string, so every row built in
    /// code gets a distinct RequestId unless one is assigned.
    /// </summary>
    public class DBAKVAudit
    {
        [Key]
        public string RequestId { get; set; } = Guid.NewGuid().ToString();
        public string TenantId { get; set; } = string.Empty;
        public string Requester { get; set; } = string.Empty;
        public DateTime DateRequested { get; set; } = DateTime.UtcNow;
        public string Action { get; set; } = string.Empty;

        public DBAKVAudit() { }

        /// <summary>
        /// Takes the vault name and the owning tenant from the usage record; the tenant becomes
        /// TenantId.
        /// </summary>
        public DBAKVAudit(DBAKVUsageModel akv,
                          string requester, 
                          string action)
        {
            VaultName = akv.VaultName;
            TenantId = akv.OwningTenant;
            Requester = requester;
            Action = action;
        }

        public string? VaultName { get; set; }
    }

    /// <summary>
    /// Usage and ownership record for one key vault: where it is, how many keys it holds, whether
    /// it is full, and whether it belongs to the customer.
    /// </summary>
    public class DBAKVUsageModel
    {
        [JsonPropertyName("OwningSubscription")]
        public string? OwningSubscription { get; set; } = string.Empty;
        [JsonPropertyName("OwningTenant")]
        public string? OwningTenant { get; set; } = string.Empty;
        [JsonPropertyName("TestPrivateKey")]
        public string? TestPrivateKey { get; set; } = string.Empty;
        /// <summary>
        /// The "RSA 4096" and "Azure" defaults apply only through the parameterless constructor or
        /// deserialization; the other constructors overwrite both with their arguments.
        /// </summary>
        [JsonPropertyName("TestCertType")]
        public string? TestCertType { get; set; } = "RSA 4096";
        [JsonPropertyName("CloudProvider")]
        public string? CloudProvider { get; set; } = "Azure";

        public DBAKVUsageModel()
        {

        }

        /// <summary>
        /// Variant that takes an owning subscription and marks the vault as customer supplied
        /// (BYOKVault true). A new record starts with zero keys and not full.
        /// </summary>
        public DBAKVUsageModel(SSHManWeb.Shared.Models.AKVModel akv, string tenantID, string owningSubscription, string keyType, string privateKey, string cloudProvider)
        {
            VaultLocation = akv.VaultLocation;
            // The source model's VaultVaultName property supplies this model's VaultName.
            VaultName = akv.VaultVaultName;
            KeyCount = 0;
            VaultIsFull = false;
            BYOKVault = true;
            
            OwningTenant = tenantID;
            OwningSubscription = owningSubscription;
            TestPrivateKey = privateKey;
            TestCertType = keyType;
            CloudProvider = cloudProvider;
        }
        /// <summary>
        /// Variant with no subscription argument. It marks the vault as not customer supplied and
        /// leaves OwningSubscription null.
        /// </summary>
        public DBAKVUsageModel(SSHManWeb.Shared.Models.AKVModel akv, string tenantID, string keyType, string privateKey, string cloudProvider)
        {
            VaultLocation = akv.VaultLocation;
            VaultName = akv.VaultVaultName;
            KeyCount = 0;
            VaultIsFull = false;
            BYOKVault = false;

            OwningSubscription = string.Empty;
            OwningTenant = tenantID;
            OwningSubscription = null;
            TestPrivateKey = privateKey;
            TestCertType = keyType;
            CloudProvider = cloudProvider;
        }
        /// <summary>
        /// Copy constructor covering all ten properties of the source record.
        /// </summary>
        public DBAKVUsageModel(DBAKVUsageModel dBAKV) 
        {
          VaultLocation = dBAKV.VaultLocation;
          VaultName = dBAKV.VaultName;
            KeyCount = dBAKV.KeyCount;
            VaultIsFull = dBAKV.VaultIsFull;
            BYOKVault = dBAKV.BYOKVault;
            OwningSubscription = dBAKV.OwningSubscription;
            OwningTenant = dBAKV.OwningTenant;
            TestPrivateKey = dBAKV.TestPrivateKey;
            TestCertType = dBAKV.TestCertType;
            CloudProvider = dBAKV.CloudProvider;
        }

        [JsonPropertyName("VaultLocation")]
        public string? VaultLocation { get; set; }
        [JsonPropertyName("VaultName")]
        public string? VaultName { get; set; }
        [JsonPropertyName("KeyCount")]
        public int KeyCount { get; set; }
        [JsonPropertyName("VaultIsFull")]
        public bool VaultIsFull { get; set; }
        [JsonPropertyName("BYOKVault")]
        public bool BYOKVault { get; set; }
    }

    /// <summary>
    /// ACL row tying a tenant, CA, template and domain to an ACL type and its ACL text. Only ACLs
    /// has a default, so the five ID and type strings stay null until set.
    /// </summary>
    public class DBAllDomainACLs
    {
        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }
        [JsonPropertyName("CAID")]
        public string CAID { get; set; }
        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; }
        [JsonPropertyName("DomainID")]
        public string DomainID { get; set; }
        [JsonPropertyName("ACLTYPE")]
        public string ACLTYPE { get; set; }
        [JsonPropertyName("ACLs")]
        public string ACLs { get; set; } = string.Empty;

        public DBAllDomainACLs() { }
    }

    /// <summary>
    /// Billing entry for a CA. Each new object gets a fresh GUID TransactionID and a UTC DateAdded
    /// stamp at construction.
    /// </summary>
    public class DBCAbillingModel
    {
        [Key]
        [JsonPropertyName("TransactionID")]
        public string TransactionID { get; set; } = Guid.NewGuid().ToString();
        [JsonPropertyName("DateAdded")]
        public DateTime DateAdded { get; set; }  = DateTime.UtcNow;

        public DBCAbillingModel()
        {

        }
        /// <summary>
        /// Copies the tenant, subscription and CA IDs from the CA and records the worker count
        /// given.
        /// </summary>
        public DBCAbillingModel(DBCAModel ca, int numberOfWorkers) 
        { 
          TenantID = ca.TenantID;
            SubID = ca.SubID;
            CAID = ca.CAID;
            NumberOfWorkers = numberOfWorkers;
        }
        /// <summary>
        /// Builds an entry from bare IDs with a worker count of zero. As in the other constructor,
        /// AddedToBilling starts false.
        /// </summary>
        public DBCAbillingModel(string tenantID, string subID, string caID) 
        { 
          TenantID = tenantID;
            SubID = subID;
            CAID = caID;
            NumberOfWorkers = 0;
        }

        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }
        [JsonPropertyName("AddedToBilling")]
        public bool AddedToBilling { get; set; }
        [JsonPropertyName("SubID")]
        public string? SubID { get; set; }
        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }
        [JsonPropertyName("NumberOfWorkers")]
        public int NumberOfWorkers { get; set; }
    }


    /// <summary>
    /// Audit row for a change to a CA. The details go into CAAAuditObjectString as JSON, so this
    /// record needs no fixed schema for the changed objects.
    /// </summary>
    public class DBCAChangeAudit
    {
        [Key]
        public string RequestID { get; set; } = Guid.NewGuid().ToString();
        public DateTime DateRequested { get; set; } = DateTime.UtcNow;
        public string CAAAuditObjectString { get; set; } = String.Empty;

        public DBCAChangeAudit()
        {

        }

        /// <summary>
        /// Takes TenantID and CAID from the new CA snapshot. If that snapshot is null, both stay
        /// null through the null-conditional reads. The whole before and after object is then
        /// serialized into the audit string.
        /// </summary>
        public DBCAChangeAudit(DBCAChangeAuditObject auditModel,
                               string requester,
                               string action)
        {
            TenantID = auditModel.NewdbCA?.TenantID;
            CAID = auditModel.NewdbCA?.CAID;
            Requester = requester;
            Action = action;
            CAAAuditObjectString = System.Text.Json.JsonSerializer.Serialize(auditModel);
        }
        /// <summary>
        /// Records a single CA by serializing it whole instead of wrapping it in a change object.
        /// </summary>
        public DBCAChangeAudit(DBCAModel certificateAuthority, 
                               string requester,
                               string action)
        {
            TenantID = certificateAuthority.TenantID;
            CAID = certificateAuthority.CAID;
            Requester = requester;
            Action = action;
            CAAAuditObjectString = System.Text.Json.JsonSerializer.Serialize(certificateAuthority);
        }
        /// <summary>
        /// Stores JSON text that the caller has already produced, exactly as given.
        /// </summary>
        public DBCAChangeAudit(string tenantID, 
                               string caID,
                               string auditModel,
                               string requester,
                               string action)
        {
            TenantID = tenantID;
            CAID = caID;
            Requester = requester;
            Action = action;
            CAAAuditObjectString = auditModel;
        }

        public string? TenantID { get; set; }
        public string? CAID { get; set; }
        public string? Requester { get; set; }
        public string? Action { get; set; }
    }


    /// <summary>
    /// Before and after snapshot of a CA change. Each collection starts as an empty list, so a
    /// constructor that fills only some of them still serializes the rest as empty arrays rather
    /// than nulls.
    /// </summary>
    public class DBCAChangeAuditObject
    {
        [JsonPropertyName("NewdbTemplates")]
        public IEnumerable<DBCATemplates> NewdbTemplates { get; set; } = new List<DBCATemplates>();
        [JsonPropertyName("NewdbDomains")]
        public IEnumerable<DBTemplateAllowedDomains> NewdbDomains { get; set; } = new List<DBTemplateAllowedDomains>();
        [JsonPropertyName("NewdbTemplateACLs")]
        public IEnumerable<DBCATemplateApproversandRequesters> NewdbTemplateACLs { get; set; } = new List<DBCATemplateApproversandRequesters>();
        [JsonPropertyName("NewCALocations")]
        public IEnumerable<DBCALocalWorkerModel> NewCALocations { get; set; } = new List<DBCALocalWorkerModel>();
        [JsonPropertyName("OlddbTemplates")]
        public IEnumerable<DBCATemplates> OlddbTemplates { get; set; } = new List<DBCATemplates>();
        [JsonPropertyName("OlddbDomains")]
        public IEnumerable<DBTemplateAllowedDomains> OlddbDomains { get; set; } = new List<DBTemplateAllowedDomains>();
        [JsonPropertyName("OlddbTemplateACLs")]
        public IEnumerable<DBCATemplateApproversandRequesters> OlddbTemplateACLs { get; set; } = new List<DBCATemplateApproversandRequesters>();
        [JsonPropertyName("OldCALocations")]
        public IEnumerable<DBCALocalWorkerModel> OldCALocations { get; set; } = new List<DBCALocalWorkerModel>();
        [JsonPropertyName("ExternalCAs")]
        public List<string>? ExternalCAs { get; set; } = new List<string>();
        [JsonPropertyName("OldRestrictedIPs")]
        public List<string> OldRestrictedIPs { get; set; } = new List<string>();
        [JsonPropertyName("NewRestrictedIPs")]
        public List<string> NewRestrictedIPs { get; set; } = new List<string>();
        [JsonPropertyName("OldOCSPLocations")]
        public List<string> OldOCSPLocations { get; set; } = new List<string>();
        [JsonPropertyName("NewOCSPLocations")]
        public List<string> NewOCSPLocations { get; set; } = new List<string>();

        

        public DBCAChangeAuditObject()
        {

        }
        /// <summary>
        /// Full snapshot of the CA, its templates, domains and ACLs before and after the change,
        /// plus the list passed as skis. It is the only constructor that sets HasFullNewDomainList
        /// true.
        /// </summary>
        public DBCAChangeAuditObject(DBCAModel newdbCA,
                                     IEnumerable<DBCATemplateApproversandRequesters> newdbTemplateACLs,
                                     IEnumerable<DBTemplateAllowedDomains> newdbDomains,
                                     IEnumerable<DBCATemplates> newdbTemplates,
                                     DBCAModel olddbCA,
                                     IEnumerable<DBCATemplateApproversandRequesters> olddbTemplateACLs,
                                     IEnumerable<DBTemplateAllowedDomains> olddbDomains,
                                     IEnumerable<DBCATemplates> olddbTemplates,
                                     List<string> skis)
        {
            NewdbCA = newdbCA;
            NewdbDomains = newdbDomains;
            NewdbTemplates = newdbTemplates;
            NewdbTemplateACLs = newdbTemplateACLs;
            OlddbTemplates = olddbTemplates;
            OlddbDomains = olddbDomains;
            OlddbTemplateACLs = olddbTemplateACLs;
            OlddbCA = olddbCA;
            ExternalCAs = skis;

            HasFullNewDomainList = true;
        }
        /// <summary>
        /// Records only the new state; every old collection stays empty and OlddbCA stays null.
        /// </summary>
        public DBCAChangeAuditObject(DBCAModel newdbCA,
                             IEnumerable<DBCATemplateApproversandRequesters> newdbTemplateACLs,
                             IEnumerable<DBTemplateAllowedDomains> newdbDomains,
                             IEnumerable<DBCATemplates> newdbTemplates)
        {
            NewdbCA = newdbCA;
            NewdbDomains = newdbDomains;
            NewdbTemplates = newdbTemplates;
            NewdbTemplateACLs = newdbTemplateACLs;
        }
        /// <summary>
        /// Wraps the single template in a one-item list and sets the domain list to a new empty
        /// list, so readers can handle this case like any other.
        /// </summary>
        public DBCAChangeAuditObject(DBCAModel newdbCA,
                             IEnumerable<DBCATemplateApproversandRequesters> newdbTemplateACLs,
                             DBCATemplates newdbTemplates)
        {
            NewdbCA = newdbCA;
            NewdbDomains = new List<DBTemplateAllowedDomains>();
            NewdbTemplates = new List<DBCATemplates> { newdbTemplates };
            NewdbTemplateACLs = newdbTemplateACLs;
        }
        /// <summary>
        /// Snapshot for a change to the restricted IP lists, with the CA before and after.
        /// </summary>
        public DBCAChangeAuditObject(DBCAModel olddbCA,
                                     DBCAModel newdbCA,
                                     List<string> oldRestrictedIPs,
                                     List<string> newRestrictedIPs)
        {
            OlddbCA = olddbCA;
            NewdbCA = newdbCA;
            OldRestrictedIPs = oldRestrictedIPs;
            NewRestrictedIPs = newRestrictedIPs;
        }
        /// <summary>
        /// Snapshot for moving a CA location. Each location goes into a one-item list to fit the
        /// list-based fields.
        /// </summary>
        public DBCAChangeAuditObject(DBCAModel newdbCA, DBCALocalWorkerModel oldCA, DBCALocalWorkerModel newCA)
        {
            NewdbCA = newdbCA;
            NewCALocations = new List<DBCALocalWorkerModel> { newCA };
            OldCALocations = new List<DBCALocalWorkerModel> { oldCA };
        }
        /// <summary>
        /// Snapshot for an OCSP list change. Both location lists hold the same instance because the
        /// location itself does not change.
        /// </summary>
        public DBCAChangeAuditObject(DBCAModel newdbCA, DBCALocalWorkerModel caLocation, List<string> oldOCSPLocations, List<string> newOCSPLocations)
        {
          NewdbCA = newdbCA;
            OldCALocations = new List<DBCALocalWorkerModel> { caLocation};
            NewCALocations = new List<DBCALocalWorkerModel> { caLocation };
            OldOCSPLocations = oldOCSPLocations;
            NewOCSPLocations = newOCSPLocations;
        }

        [JsonPropertyName("NewdbCA")]
        public DBCAModel? NewdbCA { get; set; }
        [JsonPropertyName("OlddbCA")]
        public DBCAModel? OlddbCA { get; set; }
        /// <summary>
        /// True only when the full constructor built the object, or when deserialized JSON sets it.
        /// </summary>
        [JsonPropertyName("HasFullNewDomainList")]
        public bool HasFullNewDomainList { get; set; }
    }

}
