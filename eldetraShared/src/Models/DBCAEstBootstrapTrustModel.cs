/*
 * Describes one EST bootstrap trust entry for a CA: a trust type plus a trusted value of up to 64
 * characters and a display name, with an optional certificate PEM, a CRL check flag and an expiry.
 * The short constructor fills only the identifying and trust fields. The long one chains to it and
 * then adds the certificate, CRL flag and expiry. The StringLength limits take effect only where
 * data annotation validation is run on the model.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCAEstBootstrapTrustModel
    {
        [JsonPropertyName("TenantID")]
        [StringLength(40)]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("CAID")]
        [StringLength(40)]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("SubID")]
        [StringLength(40)]
        public string SubID { get; set; } = string.Empty;

        [JsonPropertyName("TrustType")]
        public EstBootstrapTrustType TrustType { get; set; }

        [JsonPropertyName("TrustedValue")]
        [StringLength(64)]
        public string TrustedValue { get; set; } = string.Empty;

        [JsonPropertyName("DisplayName")]
        [StringLength(256)]
        public string DisplayName { get; set; } = string.Empty;

        [JsonPropertyName("CertificatePEM")]
        public string? CertificatePEM { get; set; }

        [JsonPropertyName("CheckCRL")]
        public bool CheckCRL { get; set; }

        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset? ExpiryDate { get; set; }

        public DBCAEstBootstrapTrustModel()
        {
        }

        public DBCAEstBootstrapTrustModel(
            string tenantID,
            string caID,
            string subID,
            EstBootstrapTrustType trustType,
            string trustedValue,
            string displayName)
        {
            TenantID = tenantID;
            CAID = caID;
            SubID = subID;
            TrustType = trustType;
            TrustedValue = trustedValue;
            DisplayName = displayName;
        }

        public DBCAEstBootstrapTrustModel(
            string tenantID,
            string caID,
            string subID,
            EstBootstrapTrustType trustType,
            string trustedValue,
            string displayName,
            string? certificatePEM,
            bool checkCRL,
            DateTimeOffset expiryDate)
            : this(tenantID, caID, subID, trustType, trustedValue, displayName)
        {
            CertificatePEM = certificatePEM;
            CheckCRL = checkCRL;
            ExpiryDate = expiryDate;
        }
    }
}
