/*
 * Defines the stored record of an attestation CA for one tenant, CA and sub ID, holding its
 * certificate PEM, thumbprint, display name, CRL check flag and expiry. CAAttestationCAAudit
 * copies the thumbprint, display name and CRL flag out of it for audit entries.
 */
using System;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models{
    public class DBCAAttestationCAModel
    {
        /// <summary>
        /// The StringLength limits apply only when a DataAnnotations validator checks the object;
        /// assignment itself never truncates or rejects a value.
        /// </summary>
        [JsonPropertyName("TenantID")]
        [StringLength(40)]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("CAID")]
        [StringLength(40)]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("SubID")]
        [StringLength(40)]
        public string SubID { get; set; } = string.Empty;

        /// <summary>
        /// 64 characters is the length of a hex-encoded SHA-256 digest.
        /// </summary>
        [JsonPropertyName("Thumbprint")]
        [StringLength(64)]
        public string Thumbprint { get; set; } = string.Empty;

        [JsonPropertyName("DisplayName")]
        [StringLength(256)]
        public string DisplayName { get; set; } = string.Empty;

        /// <summary>
        /// Has no length limit, unlike the identifier and name fields.
        /// </summary>
        [JsonPropertyName("CertificatePEM")]
        public string CertificatePEM { get; set; } = string.Empty;

        /// <summary>
        /// Leaves ExpiryDate at default(DateTimeOffset) and CheckCRL false until they are set.
        /// </summary>
        public DBCAAttestationCAModel()
        {
        }

        public DBCAAttestationCAModel(string tenantID, string caID, string subID, string thumbprint, string displayName, string certificatePEM, bool checkCRL, DateTimeOffset expiryDate)
        {
            this.TenantID = tenantID;
            this.CAID = caID;
            this.SubID = subID;
            this.Thumbprint = thumbprint;
            this.DisplayName = displayName;
            this.CertificatePEM = certificatePEM;
            this.CheckCRL = checkCRL;
            this.ExpiryDate = expiryDate;
        }

        [JsonPropertyName("CheckCRL")]
        public bool CheckCRL { get; set; }

        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset ExpiryDate { get; set; }
     }
}
