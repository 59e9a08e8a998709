/*
 * Defines a stored row keyed by rotator thumbprint and token ID. Both constructors only store
 * values, and the parameterless one leaves the strings empty and ExpiryDate at
 * default(DateTimeOffset).
 */
using System;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models{
    /// <summary>
    /// One row per token ID (jti) used by a rotator, identified by the
    /// rotator's thumbprint, with the date after which it may be discarded.
    /// </summary>
    public class DBDeviceEnrollmentRotatorNonce
    {
        [JsonPropertyName("RotatorThumbprint")]
        [StringLength(64)]
        public string RotatorThumbprint { get; set; } = string.Empty;

        /// <summary>
        /// Limited to 128 characters under DataAnnotations validation, twice the thumbprint's 64. A
        /// longer token ID fails validation but is not cut short on assignment.
        /// </summary>
        [JsonPropertyName("Jti")]
        [StringLength(128)]
        public string Jti { get; set; } = string.Empty;

        public DBDeviceEnrollmentRotatorNonce(){
        }

        public DBDeviceEnrollmentRotatorNonce(
            string rotatorThumbprint,
            string jti,
            DateTimeOffset expiryDate
        ){
            this.RotatorThumbprint = rotatorThumbprint;
            this.Jti = jti;
            this.ExpiryDate = expiryDate;
        }

        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset ExpiryDate { get; set; }
    }
}
