/*
 * Holds the result of a certificate authentication check: a validity flag plus, depending on the
 * constructor used, the certificate, thumbprint, tenant and CA identifiers.
 */
namespace eldetra.Shared.Models
{
    public class CertAuthModel
    {

        public CertAuthModel()
        {
        }

        public CertAuthModel(bool valid)
        {
            IsValid = valid;
        }

        /// <summary>
        /// The message is stored in Certificate, so an instance built this way holds message text
        /// there instead of a certificate.
        /// </summary>
        public CertAuthModel(bool valid, string message)
        {
            IsValid = valid;
            Certificate = message;
        }
        public CertAuthModel(bool valid, string certificate, string thumbprint, string tenantID, string caID)
        {
            IsValid = valid;
            Certificate = certificate;
            Thumbprint = thumbprint;
            TenantID = tenantID;
            CAID = caID;
        }
        public string Thumbprint { get; set; }
        public string Certificate { get; set; }
        public string TenantID { get; set; }
        public string CAID { get; set; }
        /// <summary>
        /// No constructor sets SubjectName; it is filled only through the property setter.
        /// </summary>
        public string SubjectName { get; set; }
        public bool IsValid { get; set; }
    }
}
