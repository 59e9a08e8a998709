namespace eldetra.Shared.Models;

public class DBSCEPRegistrationAuthorityCertificate
{
    public DBSCEPRegistrationAuthorityCertificate()
    {
    }

    public DBSCEPRegistrationAuthorityCertificate(DBCALocalWorkerModel issuingCA, string keyLocation, string publicKey, string certificatePEM, DateTimeOffset expiryDate)
    {
        TenantID = issuingCA.TenantID;
        CAID = issuingCA.CAID;
        WorkerID = issuingCA.WorkerID;
        KeyLocation = keyLocation;
        AKVTenantID = issuingCA.AKVTenantID;
        AKVCloudProvider = issuingCA.CloudProvider;
        // KeyType is derived from the issuing CA's key type through ELDETRAConstants rather than
        // passed in. Vault tenant and cloud provider also come from the CA, while key location and
        // public key are the caller's.
        KeyType = ELDETRAConstants.GetRSAEncryptionKeyType(issuingCA.CAKeyType);
        PublicKey = publicKey;
        CertificatePEM = certificatePEM;
        ExpiryDate = expiryDate;
    }

    public string TenantID { get; set; }
    public string CAID { get; set; }
    public string WorkerID { get; set; }
    public string KeyLocation { get; set; }
    public string AKVTenantID { get; set; }
    public string AKVCloudProvider { get; set; }
    public string KeyType { get; set; }
    public string PublicKey { get; set; }
    public string CertificatePEM { get; set; }
    public DateTimeOffset ExpiryDate { get; set; }
}
