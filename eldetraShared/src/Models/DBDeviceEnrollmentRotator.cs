/*
 * Defines a stored rotator registration. The constructor copies all seven values as given, with no
 * normalization or checks, and the parameterless constructor leaves the strings empty and both
 * dates at default(DateTimeOffset).
 */
using System;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models{
    /// <summary>
    /// Rotator certificate registered for a realm key: one row per rotator
    /// thumbprint within a (TenantID, RealmKeyID) pair, with the issuing CA,
    /// who registered it, and its registration and expiry dates.
    /// </summary>
    public class DBDeviceEnrollmentRotator
    {
        /// <summary>
        /// The StringLength limits apply only when DataAnnotations validation runs; 40 holds a
        /// 36-character GUID string and 64 holds a 64-character hex thumbprint.
        /// </summary>
        [JsonPropertyName("TenantID")]
        [StringLength(40)]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("RealmKeyID")]
        [StringLength(40)]
        public string RealmKeyID { get; set; } = string.Empty;

        [JsonPropertyName("Thumbprint")]
        [StringLength(64)]
        public string Thumbprint { get; set; } = string.Empty;

        [JsonPropertyName("IssuingCAID")]
        [StringLength(40)]
        public string IssuingCAID { get; set; } = string.Empty;

        /// <summary>
        /// Has no length limit, unlike the ID fields.
        /// </summary>
        [JsonPropertyName("RegisteredBy")]
        public string RegisteredBy { get; set; } = string.Empty;

        public DBDeviceEnrollmentRotator(){
        }

        public DBDeviceEnrollmentRotator(
            string tenantID,
            string realmKeyID,
            string thumbprint,
            string issuingCAID,
            string registeredBy,
            DateTimeOffset registeredDate,
            DateTimeOffset expiryDate
        ){
            this.TenantID = tenantID;
            this.RealmKeyID = realmKeyID;
            this.Thumbprint = thumbprint;
            this.IssuingCAID = issuingCAID;
            this.RegisteredBy = registeredBy;
            this.RegisteredDate = registeredDate;
            this.ExpiryDate = expiryDate;
        }

        [JsonPropertyName("RegisteredDate")]
        public DateTimeOffset RegisteredDate { get; set; }

        /// <summary>
        /// Stored as supplied; nothing here checks that it falls after RegisteredDate.
        /// </summary>
        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset ExpiryDate { get; set; }
    }
}
