/*
 * Returns the result of issuing a certificate as three PEM strings: the new certificate, the
 * issuing CA's certificate and the root certificate. Fields not given to a constructor stay as
 * empty strings, not null.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CertificateCreatedResponse
    {

        [JsonPropertyName("CertificatePEM")]
        public string CertificatePEM { get; set; } = string.Empty;
        [JsonPropertyName("IssuingCACertificate")]
        public string IssuingCACertificate { get; set; } = string.Empty;
        [JsonPropertyName("RootCertificate")]
        public string RootCertificate {  get; set; } = string.Empty;

        public CertificateCreatedResponse()
        {
        }

        /// <summary>
        /// The parameters follow the chain from the issued certificate, through the issuing CA, up
        /// to the root.
        /// </summary>
        public CertificateCreatedResponse(string certificatePEM, string issuingCACertificate,string rootCertificate)
        {
            CertificatePEM = certificatePEM;
            IssuingCACertificate = issuingCACertificate;
            RootCertificate = rootCertificate;
        }

        /// <summary>
        /// With only the issued certificate supplied, IssuingCACertificate and RootCertificate stay
        /// empty strings.
        /// </summary>
        public CertificateCreatedResponse(string certificatePEM)
        {
            CertificatePEM = certificatePEM;
        }
    }
}
