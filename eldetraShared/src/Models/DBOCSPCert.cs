/*
 * Carries an OCSP responder certificate's settings for a CA worker: key location and cloud tenant,
 * key type and hashing, the certificate chain as PEM, and two duration settings.
 */
namespace eldetra.Shared.Models;

public class DBOCSPCert
{
    public DBOCSPCert() { }
    /// <summary>
    /// Copies the key and hashing settings from the worker, while KeyLocation, PublicKey, the PEM
    /// fields and ExpiryDate stay unset.
    /// </summary>
    public DBOCSPCert(DBCALocalWorkerModel dbCA, string location)
    {
        CAID = dbCA.CAID;
        WorkerID = dbCA.WorkerID;
        Location = location;
        AKVTenantID = dbCA.AKVTenantID;
        AKVCloudProvider = dbCA.CloudProvider;
        CAKeyType = dbCA.CAKeyType;
        CAHashing = dbCA.CAHashing;
    }

    public string CAID { get; set; }
    public string WorkerID { get; set; }
    public string Location { get; set; }
    public string GrandParentCACertPEM { get; set; } = string.Empty;
    public string KeyLocation { get; set; }
    public string AKVTenantID { get; set; }
    public string AKVCloudProvider { get; set; }
    public string CertPEM { get; set; }
    public string ParentCACertPEM { get; set; }
    public string CAKeyType { get; set; }
    public string CAHashing { get; set; }
    public int ResponseDuration { get; set; } = 24;
    public int OCSPCertDuration { get; set; } = 31;
    public string PublicKey { get; set; }
    public DateTime? ExpiryDate { get; set; }

    /// <summary>
    /// Returns true only when both KeyLocation and PublicKey hold non-whitespace text, so a record
    /// with just one of them reports no key.
    /// </summary>
    public bool HasResponderKey()
    {
        return !string.IsNullOrWhiteSpace(KeyLocation) && !string.IsNullOrWhiteSpace(PublicKey);
    }
}
