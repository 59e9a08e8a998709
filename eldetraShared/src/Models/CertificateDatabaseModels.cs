/*
 * Describes the database rows for issued SSL certificates and a per-certificate view derived from
 * them. DBSSLCertsRecordModel is the stored record. Its constructors fill it from a create request
 * (V1 or V2), a self-service SCEP template, explicit location arguments, a completed pending
 * request, or an existing record for archiving or revocation. DBSSLCertsByCertModel copies a
 * record, adds the parent CA certificate, and is keyed by thumbprint. Wherever an order ID comes
 * in, the constructors strip a fixed confirmation prefix so that only the order number is stored.
 */
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models;

public class DBSSLCertsByCertModel
{
    public DBSSLCertsByCertModel()
    {

    }

    /// <summary>
    /// Copies the record field by field, and parentCA fills ParentCACert, which the record itself
    /// does not carry. SerialNumber is not set here and stays null.
    /// </summary>
    public DBSSLCertsByCertModel(DBSSLCertsRecordModel cert, string parentCA)
    {
        TenantID = cert.TenantID;
        Thumbprint = cert.Thumbprint;
        CertificatePEM = cert.CertificatePEM;
        Active = cert.Active;
        TemplateID = cert.TemplateID;
        CAID = cert.CAID;
        Revoked = cert.Revoked;
        DateRequested = cert.DateRequested;
        ExpiryDate = cert.ExpiryDate;
        CertLocationType = cert.CertLocationType;
        CertLocation = cert.CertLocation;
        CertNameAtLocation = cert.CertNameAtLocation;
        CAFriendlyName = cert.CAFriendlyName;
        AutoRenew = cert.AutoRenew;
        AutoRenewPercentage = cert.AutoRenewPercentage;
        CertLengthDays = cert.CertLengthDays;
        ParentCACert = parentCA;
        CALocation = cert.CALocation;
        CAWorkerID = cert.CAWorkerID;
        CertAppID = cert.CertAppID;
        CertificateTags = cert.CertificateTags;

        if (!string.IsNullOrWhiteSpace(cert.OrderID))
        {
            // The Replace is exact and case-sensitive: "Certificate request submitted successFully
            // Order ID: 12345" becomes "12345" once trimmed, while text in any other casing is
            // kept whole. A blank OrderID keeps the empty default.
            OrderID = cert.OrderID.Replace("Certificate request submitted successFully Order ID:", "").Trim();
        }
        UploadFullChainToAkv = cert.UploadFullChainToAkv;
    }

    public DateTime DateRequested { get; set; } = DateTime.UtcNow;
    public string ParentCACert { get; set; } = string.Empty;

    public string CertNameAtLocation { get; set; } = string.Empty;
    public string CertAppID { get; set; } = string.Empty;
    public string CertificateTags { get; set; } = string.Empty;

    public string OrderID { get; set; } = string.Empty;
    public string TenantID { get; set; }
    /// <summary>
    /// In this view the thumbprint is the key, while the stored record is keyed by TenantID.
    /// </summary>
    [Key]
    public string Thumbprint { get; set; }
    public string SerialNumber { get; set; }
    public string CertificatePEM { get; set; }
    public bool Active { get; set; }
    public string TemplateID { get; set; }
    public string CAID { get; set; }
    public bool Revoked { get; set; }
    public DateTime ExpiryDate { get; set; }
    public string CertLocationType { get; set; }
    public string CertLocation { get; set; }
    public string CAFriendlyName { get; set; }
    public string CALocation { get; set; }
    public string CAWorkerID { get; set; }
    public bool AutoRenew { get; set; }
    public bool UploadFullChainToAkv { get; set; }
    public int AutoRenewPercentage { get; set; }
    public int CertLengthDays { get; set; }
}

public class DBSSLCertsRecordModel
{
    /// <summary>
    /// The key is the tenant ID, not the thumbprint.
    /// </summary>
    [Key]
    public string TenantID { get; set; }
    public string CAID { get; set; }
    public bool Active { get; set; }
    public string Domain { get; set; }
    public string DomainID { get; set; } = string.Empty;
    public string Thumbprint { get; set; }
    public string TemplateID { get; set; }
    public string CertificatePEM { get; set; }
    public bool Revoked { get; set; }
    /// <summary>
    /// Construction sets this to the current UTC time. Only the pending-request and copy
    /// constructors replace it with an earlier date.
    /// </summary>
    public DateTime DateRequested { get; set; } = DateTime.UtcNow;
    public DateTime ExpiryDate { get; set; }
    public string SubID { get; set; }
    public string Requester { get; set; }
    public string CAFriendlyName { get; set; }
    public string CALocation { get; set; }
    public string CAWorkerID { get; set; }
    public string CertLocationType { get; set; }
    public string CertLocation { get; set; }
    public string CertNameAtLocation { get; set; }
    public string CertAppID { get; set; } = string.Empty;
    
    public bool AutoRenew { get; set; }
    
    public int AutoRenewPercentage { get; set; } = 0;
    public int CertLengthDays { get; set; }
    
    public string CertificateTags { get; set; } = string.Empty;
    
    public string OrderID { get; set; } = string.Empty;
    public bool UploadFullChainToAkv { get; set; }

    public DBSSLCertsRecordModel()
    {
        
    }
    /// <summary>
    /// Builds a new active, unrevoked record from a V1 create request. Tenant, CA and template come
    /// from the template, and the storage location, renewal settings and validity come from the
    /// request.
    /// </summary>
    public DBSSLCertsRecordModel(string cert, string domain, DBCATemplates template, CertificateCreateRequestModel certCreateReq, 
        string thumbprint, DateTime expiryDate, string subID, string requester, string caFriendly, string caLocation, string caWorkerID, string appID, string certificateTags, string orderID, string domainID)
    {
        TenantID = template.TenantID;
        CAID = template.CAID;
        Active = true;
        Domain = domain;
        DomainID = domainID;
        Thumbprint = thumbprint;
        TemplateID = template.TemplateID;
        CertificatePEM = cert;
        Revoked = false;
        ExpiryDate = expiryDate;
        SubID = subID;
        Requester = requester;
        CertLocationType = certCreateReq.SelectedLocation;
        CertLocation = certCreateReq.ResourceID;
        CertNameAtLocation = !string.IsNullOrWhiteSpace(certCreateReq.SecretName)? certCreateReq.SecretName : domain;
        AutoRenew = certCreateReq.AutoRenew;
        CAFriendlyName = caFriendly;
        AutoRenewPercentage = certCreateReq.AutoRenewPercentage;
        CertLengthDays = certCreateReq.ValidityInDays;
        CALocation = caLocation;
        CAWorkerID = caWorkerID;
        CertAppID = appID;
        CertificateTags = certificateTags;
        
        // The order ID is set only when one was supplied, and then with its confirmation prefix
        // removed, as elsewhere in this file.
        if (!string.IsNullOrWhiteSpace(orderID))
        {
            OrderID = orderID.Replace("Certificate request submitted successFully Order ID:", "").Trim();
        }
            
    }
    /// <summary>
    /// Same mapping as the V1 overload, except that the V2 request also carries
    /// UploadFullChainToAkv, which the V1 path leaves false.
    /// </summary>
    public DBSSLCertsRecordModel(string cert, string domain, DBCATemplates template, CertificateCreateRequestV2Model certCreateReq, 
        string thumbprint, DateTime expiryDate, string subID, string requester, string caFriendly, string caLocation, string caWorkerID, string appID, string certificateTags, string orderID, string domainID)
    {
        TenantID = template.TenantID;
        CAID = template.CAID;
        Active = true;
        Domain = domain;
        DomainID = domainID;
        Thumbprint = thumbprint;
        TemplateID = template.TemplateID;
        CertificatePEM = cert;
        Revoked = false;
        ExpiryDate = expiryDate;
        SubID = subID;
        Requester = requester;
        CertLocationType = certCreateReq.SelectedLocation;
        CertLocation = certCreateReq.ResourceID;
        CertNameAtLocation = !string.IsNullOrWhiteSpace(certCreateReq.SecretName)? certCreateReq.SecretName : domain;
        AutoRenew = certCreateReq.AutoRenew;
        CAFriendlyName = caFriendly;
        AutoRenewPercentage = certCreateReq.AutoRenewPercentage;
        CertLengthDays = certCreateReq.ValidityInDays;
        CALocation = caLocation;
        CAWorkerID = caWorkerID;
        CertAppID = appID;
        CertificateTags = certificateTags;
        
        if (!string.IsNullOrWhiteSpace(orderID))
        {
            OrderID = orderID.Replace("Certificate request submitted successFully Order ID:", "").Trim();
        }

        UploadFullChainToAkv = certCreateReq.UploadFullChainToAkv;
    }

    /// <summary>
    /// For self-service SCEP issuance the general fields are reused for per-user data: CertLocation
    /// holds the profile ID, CertificateTags the user's tenant ID and CertAppID the user's GUID.
    /// The CA name, location, worker and subscription come from the local CA worker.
    /// </summary>
    public DBSSLCertsRecordModel(string cert, string domain, DBSelfServiceScep template, 
        string thumbprint, string locationType, bool autoRenew, int autoRenewPercentage, int validity, DateTime expiryDate, string requester, DBCALocalWorkerModel caLocalWorker, string userTenantID, string userGUID, string certFriendly)
    {
        TenantID = template.TenantID;
        CAID = template.CaID;
        Active = true;
        Domain = domain;
        // Self Service Scep Does not have DomainIDs in this configuration line because it uses the UPN, which is equivalent to a domain
        DomainID = "23a47e09-8c01-4d8f-8658-07cc29574a58";
        Thumbprint = thumbprint;
        TemplateID = template.TemplateID;
        CertificatePEM = cert;
        Revoked = false;
        ExpiryDate = expiryDate;
        SubID = caLocalWorker.SubID;
        Requester = requester;
        CertLocationType = locationType;
        CertLocation = template.ProfileID;
        CertNameAtLocation = certFriendly;
        CertificateTags = userTenantID;
        CertAppID = userGUID;
        AutoRenew = autoRenew;
        // The CA's common name serves as its friendly name here.
        CAFriendlyName = caLocalWorker.CommonName;
        AutoRenewPercentage = autoRenewPercentage;
        CertLengthDays = validity;
        CALocation = caLocalWorker.CALocation;
        CAWorkerID = caLocalWorker.WorkerID;
        
    }

    /// <summary>
    /// Every location and renewal value is passed in one by one. Tags, app ID and order ID stay
    /// empty, and UploadFullChainToAkv stays false.
    /// </summary>
    public DBSSLCertsRecordModel(string cert, string domain, DBCATemplates template,
        string thumbprint, string locationType, bool autoRenew, int autoRenewPercentage, int validity, DateTime expiryDate, string subID, string requester, string caFriendly, string caLocation, string caWorkerID, string certLocation, string certNameAtLocation, string domainID)
    {
        TenantID = template.TenantID;
        CAID = template.CAID;
        Active = true;
        Domain = domain;
        DomainID = domainID;
        Thumbprint = thumbprint;
        TemplateID = template.TemplateID;
        CertificatePEM = cert;
        Revoked = false;
        ExpiryDate = expiryDate;
        SubID = subID;
        Requester = requester;
        CertLocationType = locationType;
        CertLocation = certLocation;
        CertNameAtLocation = certNameAtLocation;
        AutoRenew = autoRenew;
        CAFriendlyName = caFriendly;
        AutoRenewPercentage = autoRenewPercentage;
        CertLengthDays = validity;
        CALocation = caLocation;
        CAWorkerID = caWorkerID;
        
    }
    
    /// <summary>
    /// Completes a pending request once the certificate arrives. Apart from the PEM, thumbprint,
    /// expiry, domain and domain ID, every value comes from the pending request.
    /// </summary>
    public DBSSLCertsRecordModel(string certificatePem, string domain, DBCertificatePendingRequests certificateReq, string thumbprint, DateTime expiryDate, string domainID)
    {
        TenantID = certificateReq.TenantID;
        CAID = certificateReq.CAID;
        Active = true;
        Domain = domain;
        DomainID = domainID;
        Thumbprint = thumbprint;
        TemplateID = certificateReq.TemplateID;
        CertificatePEM = certificatePem;
        Revoked = false;
        // The original request date is kept, so DateRequested shows when the request was made
        // rather than when it finished.
        DateRequested = certificateReq.RequestDate;
        ExpiryDate = expiryDate;
        SubID = certificateReq.SubID;
        Requester = certificateReq.Requester;
        CAFriendlyName = certificateReq.CAFriendlyName;
        CALocation = certificateReq.CALocation;
        CertLocationType = certificateReq.CertLocationType;
        CertLocation = certificateReq.CertLocation;
        CertNameAtLocation = certificateReq.CertNameAtLocation;
        AutoRenew = certificateReq.AutoRenew;
        AutoRenewPercentage = certificateReq.AutoRenewPercentage;
        UploadFullChainToAkv = certificateReq.UploadFullChainToAkv;
        CertLengthDays = certificateReq.CertLengthDays;
        CAWorkerID = certificateReq.CAWorkerID;
        // The pending request supplies no app ID, so this is always empty on this path.
        CertAppID = string.Empty;
        CertificateTags = certificateReq.CertificateTags;
        if (!string.IsNullOrWhiteSpace(certificateReq.OrderID))
        {
            OrderID = certificateReq.OrderID.Replace("Certificate request submitted successFully Order ID:", "").Trim();
        }
    }
    // Revoked Overload
    public DBSSLCertsRecordModel(DBSSLCertsRecordModel cert, bool active, bool revoked) : this(cert)
    {
        // The copy constructor runs first, so only these two flags differ from the source record.
        Active = active;
        Revoked = revoked;
    }
    // DBCert to Archive to
    public DBSSLCertsRecordModel(DBSSLCertsRecordModel cert)
    {
        // Copies every field from the source, including DateRequested. The result is a separate
        // object that can be archived or changed without touching the source.
        TenantID = cert.TenantID;
        CAID = cert.CAID;
        Active = cert.Active;
        Domain = cert.Domain;
        DomainID = cert.DomainID;
        Thumbprint = cert.Thumbprint;
        TemplateID = cert.TemplateID;
        CertificatePEM = cert.CertificatePEM;
        Revoked = cert.Revoked;
        DateRequested = cert.DateRequested;
        ExpiryDate = cert.ExpiryDate; 
        SubID = cert.SubID;
        Requester = cert.Requester;
        CAFriendlyName = cert.CAFriendlyName;
        CALocation = cert.CALocation;
        CertLocationType = cert.CertLocationType;
        CertLocation = cert.CertLocation;
        CertNameAtLocation = cert.CertNameAtLocation;
        AutoRenew = cert.AutoRenew;
        AutoRenewPercentage = cert.AutoRenewPercentage;
        CertLengthDays = cert.CertLengthDays;
        CAWorkerID = cert.CAWorkerID;
        CertAppID = cert.CertAppID;
        CertificateTags = cert.CertificateTags;
        if (!string.IsNullOrWhiteSpace(cert.OrderID))
        {
            // Removing the prefix again is harmless: an order ID that has already been cleaned
            // contains no prefix and is only trimmed.
            OrderID = cert.OrderID.Replace("Certificate request submitted successFully Order ID:", "").Trim();
        }
        UploadFullChainToAkv = cert.UploadFullChainToAkv;
    }
}
