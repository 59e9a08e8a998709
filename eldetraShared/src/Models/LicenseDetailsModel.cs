/*
 * Carries license details as JSON: the key, a certificate in PEM text, and an expiry typed as
 * DateTime rather than DateTimeOffset, so no offset travels with it.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class LicenseDetailsModel
    {
        public LicenseDetailsModel()
        {
        }

        public LicenseDetailsModel(string licenseKey, DateTime expiryDate, string certificatePEM)
        {
            LicenseKey = licenseKey;
            ExpiryDate = expiryDate;
            CertificatePEM = certificatePEM;
        }

        [JsonPropertyName("LicenseKey")]
        public string LicenseKey { get; set; }

        [JsonPropertyName("ExpiryDate")]
        public DateTime ExpiryDate { get; set; }

        [JsonPropertyName("CertificatePEM")]
        public string CertificatePEM { get; set; }
    }
}
