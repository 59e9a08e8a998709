/*
 * Describes the recipient of a SCEP message, either a local CA worker or a registration authority.
 * It pairs that recipient's certificate with its KeyLocation, cloud provider and AKVTenantID.
 * SCEPResponseModel, the second class, holds the content, content type and status code of a SCEP
 * reply.
 */
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// New SCEP message Recipients.
    /// </summary>
    public class SCEPMessageRecipientModel
    {
        /// <summary>
        /// CA form. IsRegistrationAuthority is false and the provider comes from the worker's
        /// CloudProvider.
        /// </summary>
        public SCEPMessageRecipientModel(DBCALocalWorkerModel certificateAuthority, X509Certificate2 caCertificate)
        {
            Certificate = caCertificate;
            KeyLocation = certificateAuthority.KeyLocation;
            CloudProvider = certificateAuthority.CloudProvider;
            AKVTenantID = certificateAuthority.AKVTenantID;
            IsRegistrationAuthority = false;
        }

        public SCEPMessageRecipientModel(DBSCEPRegistrationAuthorityCertificate registrationAuthority, X509Certificate2 registrationAuthorityCertificate)
        {
            Certificate = registrationAuthorityCertificate;
            KeyLocation = registrationAuthority.KeyLocation;
            // The registration-authority form reads the provider from AKVCloudProvider instead and
            // sets IsRegistrationAuthority to true.
            CloudProvider = registrationAuthority.AKVCloudProvider;
            AKVTenantID = registrationAuthority.AKVTenantID;
            IsRegistrationAuthority = true;
        }

        /// <summary>
        /// Runs the CA constructor first, then records the requested recipient string. Only this
        /// overload sets UnknownRequestedRecipient, which is null otherwise.
        /// </summary>
        public SCEPMessageRecipientModel(DBCALocalWorkerModel certificateAuthority, X509Certificate2 caCertificate, string unknownRequestedRecipient) : this(certificateAuthority, caCertificate)
        {
            UnknownRequestedRecipient = unknownRequestedRecipient;
        }

        /// <summary>
        /// Get-only properties, so every value is fixed at construction.
        /// </summary>
        public X509Certificate2 Certificate { get; }

        public string KeyLocation { get; }

        public string CloudProvider { get; }

        public string AKVTenantID { get; }

        public bool IsRegistrationAuthority { get; }

        public string UnknownRequestedRecipient { get; }
    }

    /// <summary>
    /// Data model used to create a SCEP response.
    /// </summary>
    public class SCEPResponseModel
    {
        public SCEPResponseModel()
        {
        }

        public SCEPResponseModel(string responseSTR, string contentType, int responseCode)
        {
            ResponseContent = responseSTR;
            ContentType = contentType;
            ResponseCode = responseCode;
        }

        /// <summary>
        /// This shorter form fixes the content type to text/plain.
        /// </summary>
        public SCEPResponseModel(string responseSTR, int responseCode)
        {
            ResponseContent = responseSTR;
            ResponseCode = responseCode;
            ContentType = "text/plain";
        }

        /// <summary>
        /// Typed as object, so it can hold non-string content, even though both constructors pass
        /// strings.
        /// </summary>
        public object ResponseContent { get; set; }

        public string ContentType { get; set; } = "";

        /// <summary>
        /// Stays 200 with the parameterless constructor, which also leaves ContentType empty.
        /// </summary>
        public int ResponseCode { get; set; } = 200;
    }
}
