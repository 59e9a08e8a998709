/*
 * Defines a three-string link row. The parameterless constructor leaves all three IDs empty, and
 * the other constructor stores them as given, with no trimming or case change.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models{
    /// <summary>
    /// Row associating a CA, identified by TenantID and CAID, with a
    /// realm key registration identified by RealmKeyID.
    /// </summary>
    public class DBDeviceEnrollmentPolicyRealm
    {
        /// <summary>
        /// The 40-character limits are checked only by a DataAnnotations validator and leave room
        /// for a 36-character GUID string.
        /// </summary>
        [JsonPropertyName("TenantID")]
        [StringLength(40)]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("CAID")]
        [StringLength(40)]
        public string CAID { get; set; } = string.Empty;

        /// <summary>The RealmKeyID of the associated DBDeviceEnrollmentRealmKey row.</summary>
        [JsonPropertyName("RealmKeyID")]
        [StringLength(40)]
        public string RealmKeyID { get; set; } = string.Empty;

        public DBDeviceEnrollmentPolicyRealm(){
        }

        public DBDeviceEnrollmentPolicyRealm(string tenantID, string caID, string realmKeyID){
            this.TenantID = tenantID;
            this.CAID = caID;
            this.RealmKeyID = realmKeyID;
        }
    }
}
