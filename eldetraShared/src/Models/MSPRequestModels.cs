/*
 * Request bodies for CA operations: template lookups, paged certificate listings, template
 * secrets, CA and OCSP locations, CA chains, certificate import, subordinate CA revocation and
 * plain paging. Each class pairs a parameterless constructor marked [JsonConstructor] with one
 * that fills every property. Code can build a request in one call, while System.Text.Json creates
 * the object empty and then sets each property by its JSON name. The string properties have no
 * initializers, so they stay null when neither the caller nor the JSON supplies them.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class MSPTemplateRequest
    {
        /// <summary>
        /// The attribute makes System.Text.Json build through this empty constructor and then
        /// assign properties, instead of binding JSON values to the parameterized constructor.
        /// </summary>
        [JsonConstructor]
        public MSPTemplateRequest()
        {
        }

        public MSPTemplateRequest(string caID, string templateID)
        {
            CAID = caID;
            TemplateID = templateID;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; }
    }

    /// <summary>
    /// Targets the same CA and template as MSPTemplateRequest and adds a page number and page size.
    /// No bounds are checked here, so zero or negative values pass through unchanged.
    /// </summary>
    public class MSPTemplateCertificatesRequest
    {
        [JsonConstructor]
        public MSPTemplateCertificatesRequest()
        {
        }

        public MSPTemplateCertificatesRequest(string caID, string templateID, int pageNumber, int pageSize)
        {
            CAID = caID;
            TemplateID = templateID;
            PageNumber = pageNumber;
            PageSize = pageSize;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; }

        [JsonPropertyName("PageNumber")]
        public int PageNumber { get; set; }

        [JsonPropertyName("PageSize")]
        public int PageSize { get; set; }
    }

    /// <summary>
    /// Carries a SCEP template secret for one CA template; Secret is null unless set by the
    /// constructor or the JSON.
    /// </summary>
    public class MSPTemplateSecretRequest
    {
        [JsonConstructor]
        public MSPTemplateSecretRequest()
        {
        }

        public MSPTemplateSecretRequest(string caID, string templateID, SCEPTemplateSecret secret)
        {
            CAID = caID;
            TemplateID = templateID;
            Secret = secret;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; }

        [JsonPropertyName("Secret")]
        public SCEPTemplateSecret Secret { get; set; }
    }

    /// <summary>
    /// Names a CA together with its location and worker; MSPOCSPLocationRequest below repeats these
    /// three fields and adds the OCSP location.
    /// </summary>
    public class MSPCALocationRequest
    {
        [JsonConstructor]
        public MSPCALocationRequest()
        {
        }

        public MSPCALocationRequest(string caID, string caLocation, string workerID)
        {
            CAID = caID;
            CALocation = caLocation;
            WorkerID = workerID;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; }

        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; }
    }

    public class MSPOCSPLocationRequest
    {
        [JsonConstructor]
        public MSPOCSPLocationRequest()
        {
        }

        /// <summary>
        /// Arguments follow the property order: CA ID, CA location, worker ID, then OCSP location.
        /// </summary>
        public MSPOCSPLocationRequest(string caID, string caLocation, string workerID, string ocspLocation)
        {
            CAID = caID;
            CALocation = caLocation;
            WorkerID = workerID;
            OCSPLocation = ocspLocation;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; }

        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; }

        [JsonPropertyName("OCSPLocation")]
        public string OCSPLocation { get; set; }
    }

    /// <summary>
    /// Pairs a CA with its root CA, each identified by ID and location.
    /// </summary>
    public class MSPCAChainRequest
    {
        [JsonConstructor]
        public MSPCAChainRequest()
        {
        }

        public MSPCAChainRequest(string caID, string caLocation, string rootCAID, string rootCALocation)
        {
            CAID = caID;
            CALocation = caLocation;
            RootCAID = rootCAID;
            RootCALocation = rootCALocation;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; }

        [JsonPropertyName("RootCAID")]
        public string RootCAID { get; set; }

        [JsonPropertyName("RootCALocation")]
        public string RootCALocation { get; set; }
    }

    /// <summary>
    /// Carries a certificate and its parent certificate for import; IgnoreCertificateFieldChecks is
    /// false when the JSON omits it.
    /// </summary>
    public class MSPCACertificateImportRequest
    {
        [JsonConstructor]
        public MSPCACertificateImportRequest()
        {
        }

        public MSPCACertificateImportRequest(string caID, string caLocation, string certificate, string parentCertificate, bool ignoreCertificateFieldChecks)
        {
            CAID = caID;
            CALocation = caLocation;
            Certificate = certificate;
            ParentCertificate = parentCertificate;
            IgnoreCertificateFieldChecks = ignoreCertificateFieldChecks;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; }

        [JsonPropertyName("Certificate")]
        public string Certificate { get; set; }

        [JsonPropertyName("ParentCertificate")]
        public string ParentCertificate { get; set; }

        [JsonPropertyName("IgnoreCertificateFieldChecks")]
        public bool IgnoreCertificateFieldChecks { get; set; }
    }

    /// <summary>
    /// Unlike the other requests, this one is keyed by root CA and serial number rather than by
    /// CAID, and flags whether that root is external.
    /// </summary>
    public class MSPSubordinateCARevocationRequest
    {
        [JsonConstructor]
        public MSPSubordinateCARevocationRequest()
        {
        }

        public MSPSubordinateCARevocationRequest(string rootCAID, bool isExternalCA, string workerID, string serialNumber)
        {
            RootCAID = rootCAID;
            IsExternalCA = isExternalCA;
            WorkerID = workerID;
            SerialNumber = serialNumber;
        }

        [JsonPropertyName("RootCAID")]
        public string RootCAID { get; set; }

        [JsonPropertyName("IsExternalCA")]
        public bool IsExternalCA { get; set; }

        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; }

        [JsonPropertyName("SerialNumber")]
        public string SerialNumber { get; set; }
    }

    /// <summary>
    /// Paging parameters alone; both values are zero when the caller or the JSON leaves them out.
    /// </summary>
    public class MSPPageRequest
    {
        [JsonConstructor]
        public MSPPageRequest()
        {
        }

        public MSPPageRequest(int pageNumber, int pageSize)
        {
            PageNumber = pageNumber;
            PageSize = pageSize;
        }

        [JsonPropertyName("PageNumber")]
        public int PageNumber { get; set; }

        [JsonPropertyName("PageSize")]
        public int PageSize { get; set; }
    }
}
