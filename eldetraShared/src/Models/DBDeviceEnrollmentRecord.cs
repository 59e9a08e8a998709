/*
 * Defines a stored enrollment row carrying the profile ID and name, device identifier, machine
 * name, attestation source, and the certificate's serial, subject, thumbprint and dates.
 * Thumbprint and ExpiryDate are not set by the constructor and stay null until assigned.
 */
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models{
    /// <summary>
    /// Record of a device certificate enrollment under a CA, identified by a
    /// random RecordID. New records start in the Pending status.
    /// </summary>
    public class DBDeviceEnrollmentRecord
    {
        /// <summary>
        /// ProfileID and ProfileName are the only strings defaulted to empty; the other strings
        /// stay null under the parameterless constructor.
        /// </summary>
        [JsonPropertyName("ProfileID")]
        public string ProfileID { get; set; } = string.Empty;

        [JsonPropertyName("ProfileName")]
        public string ProfileName { get; set; } = string.Empty;
        /// <summary>
        /// Used by deserialization; Status here takes the enum's default value rather than being
        /// set to Pending.
        /// </summary>
        public DBDeviceEnrollmentRecord(){
        }

        /// <summary>
        /// A null profile ID or name becomes empty, while the other strings are stored as given,
        /// null included.
        /// </summary>
        public DBDeviceEnrollmentRecord(
            string tenantID,
            string caid,
            string subID,
            string profileID,
            string profileName,
            string deviceIdentifier,
            string machineName,
            string attestationSource,
            string serialNumber,
            string subjectName,
            DateTimeOffset issuedDate
        ){
            this.TenantID = tenantID;
            this.CAID = caid;
            this.SubID = subID;
            // A new GUID per record, so two records for the same device and profile still get
            // different IDs.
            this.RecordID = Guid.NewGuid().ToString();
            this.ProfileID = profileID ?? string.Empty;
            this.ProfileName = profileName ?? string.Empty;
            this.DeviceIdentifier = deviceIdentifier;
            this.Status = DeviceEnrollmentRecordStatus.Pending;
            this.MachineName = machineName;
            this.AttestationSource = attestationSource;
            this.SerialNumber = serialNumber;
            this.SubjectName = subjectName;
            this.IssuedDate = issuedDate;
        }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("RecordID")]
        public string RecordID { get; set; }

        [JsonPropertyName("SubID")]
        public string SubID { get; set; }

        [JsonPropertyName("DeviceIdentifier")]
        public string DeviceIdentifier { get; set; }

        [JsonPropertyName("Status")]
        public DeviceEnrollmentRecordStatus Status { get; set; }

        [JsonPropertyName("MachineName")]
        public string MachineName { get; set; }

        [JsonPropertyName("AttestationSource")]
        public string AttestationSource { get; set; }

        [JsonPropertyName("SerialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>Thumbprint of the issued device certificate.</summary>
        [JsonPropertyName("Thumbprint")]
        public string Thumbprint { get; set; }

        [JsonPropertyName("SubjectName")]
        public string SubjectName { get; set; }

        [JsonPropertyName("IssuedDate")]
        public DateTimeOffset IssuedDate { get; set; }

        /// <summary>
        /// Nullable, unlike IssuedDate, and left null by the constructor.
        /// </summary>
        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset? ExpiryDate { get; set; }
    }
}
