/*
 * Defines a stored device enrollment challenge for one tenant and CA, holding a challenge ID, a
 * nonce string and an expiry date.
 */
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models{
    public class DBDeviceEnrollmentChallenge
    {
        /// <summary>
        /// Leaves every string property null, since none has an initializer, and ExpiryDate at its
        /// default value.
        /// </summary>
        public DBDeviceEnrollmentChallenge(){
        }

        /// <summary>
        /// Stores all five values as given, with no null checks or normalization.
        /// </summary>
        public DBDeviceEnrollmentChallenge(
            string tenantID,
            string caid,
            string challengeID,
            string nonce,
            DateTimeOffset expiryDate
        ){
            this.TenantID = tenantID;
            this.CAID = caid;
            this.ChallengeID = challengeID;
            this.Nonce = nonce;
            this.ExpiryDate = expiryDate;
        }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("ChallengeID")]
        public string ChallengeID { get; set; }

        [JsonPropertyName("Nonce")]
        public string Nonce { get; set; }

        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset ExpiryDate { get; set; }
    }
}
