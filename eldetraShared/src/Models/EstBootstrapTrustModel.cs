/*
 * Describes one trusted value for EST bootstrap authentication. It holds a trust type and display
 * name, plus an optional certificate, CRL check flag and expiry, and maps to and from a stored
 * trust record.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class EstBootstrapTrustModel
    {
        public EstBootstrapTrustModel()
        {
        }

        /// <summary>
        /// Leaves CertificatePEM and ExpiryDate null and CheckCRL false.
        /// </summary>
        public EstBootstrapTrustModel(EstBootstrapTrustType trustType, string trustedValue, string displayName)
        {
            TrustType = trustType;
            TrustedValue = trustedValue;
            DisplayName = displayName;
        }

        /// <summary>
        /// Parameter order differs from the shorter overload: the display name comes second and the
        /// trusted value fifth, so positional calls must follow this order.
        /// </summary>
        public EstBootstrapTrustModel(EstBootstrapTrustType trustType, string displayName, string certificatePEM, bool checkCRL, string trustedValue, DateTimeOffset? expiryDate)
        {
            TrustType = trustType;
            DisplayName = displayName;
            CertificatePEM = certificatePEM;
            CheckCRL = checkCRL;
            TrustedValue = trustedValue;
            ExpiryDate = expiryDate;
        }

        /// <summary>
        /// Copies the stored fields except the certificate, so CertificatePEM stays null on models
        /// built from storage.
        /// </summary>
        public EstBootstrapTrustModel(DBCAEstBootstrapTrustModel trust)
        {
            TrustType = trust.TrustType;
            TrustedValue = trust.TrustedValue;
            DisplayName = trust.DisplayName;
            CheckCRL = trust.CheckCRL;
            ExpiryDate = trust.ExpiryDate;
        }

        [JsonPropertyName("TrustType")]
        public EstBootstrapTrustType TrustType { get; set; }

        [JsonPropertyName("TrustedValue")]
        public string TrustedValue { get; set; } = string.Empty;

        [JsonPropertyName("DisplayName")]
        public string DisplayName { get; set; } = string.Empty;

        [JsonPropertyName("CertificatePEM")]
        public string? CertificatePEM { get; set; }

        [JsonPropertyName("CheckCRL")]
        public bool CheckCRL { get; set; }

        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset? ExpiryDate { get; set; }
    }
}
