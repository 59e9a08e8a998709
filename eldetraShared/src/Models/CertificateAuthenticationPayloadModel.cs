/*
 * Wraps a payload of any type together with a PEM-encoded certificate so both can travel as one
 * JSON object. A certificate given as an X509Certificate2 is converted to PEM text when the object
 * is built.
 */
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CertificateAuthenticationPayloadModel<T> 
    {
        public CertificateAuthenticationPayloadModel()
        { 
        }

        public CertificateAuthenticationPayloadModel(string certificate, T payload)
        {
            Certificate = certificate;
            Payload = payload;
        }
        /// <summary>
        /// ExportCertificatePem writes only the public certificate as a PEM block, never a private
        /// key; a null certificate throws here.
        /// </summary>
        public CertificateAuthenticationPayloadModel(X509Certificate2 certificate, T payload)
        {
            Certificate = certificate.ExportCertificatePem();
            Payload = payload;
        }

        [JsonPropertyName("Certificate")]
        public string Certificate { get; set; }
        [JsonPropertyName("Payload")]
        public T Payload { get; set; }
    
    }
}
