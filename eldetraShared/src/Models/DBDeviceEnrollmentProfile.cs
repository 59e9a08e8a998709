/*
 * Builds the stored row for one device certificate profile in two steps: the attestation-source
 * constructor fills in identifiers and defaults, and the administrator constructor chains into it
 * and then overwrites most settings with the submitted values. The subject name and alt-name
 * defaults come from DeviceEnrollmentCertificateContentService for the attestation source, with
 * the alt names kept as a serialized string. The template OID and XCEP template name come from
 * ELDETRAConstants.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;
using eldetra.Shared.Services;

namespace eldetra.Shared.Models{
    /// <summary>
    /// Per-profile row recording the policy and template parameters for one
    /// named device certificate profile under a CA. ProfileID is a random GUID.
    /// </summary>
    public class DBDeviceEnrollmentProfile
    {
        /// <summary>
        /// Leaves TenantID, CAID and ProfileID null and all numbers at 0; JSON deserialization goes
        /// through this constructor.
        /// </summary>
        public DBDeviceEnrollmentProfile(){
        }

        /// <summary>
        /// Sets revision 1.0, an RSA key of at least 2048 bits, two key storage providers as a
        /// comma-separated list, and RequireTPM false. TemplateOID is built from its own new GUID
        /// rather than from ProfileID, while XCEPTemplateName is built from ProfileID.
        /// </summary>
        public DBDeviceEnrollmentProfile(
            string tenantID,
            string caid,
            string attestationSource
        ){
            this.TenantID = tenantID;
            this.CAID = caid;
            this.ProfileID = Guid.NewGuid().ToString();
            // AttestationSource is set, with null turned into empty, before the subject defaults
            // below read it.
            this.AttestationSource = attestationSource ?? string.Empty;
            this.TemplateOID = ELDETRAConstants.GetDeviceEnrollmentTemplateOID(Guid.NewGuid());
            this.XCEPTemplateName = ELDETRAConstants.GetDeviceEnrollmentTemplateName(this.ProfileID);
            this.MajorRevision = 1;
            this.MinorRevision = 0;
            this.KeyAlgorithm = "RSA";
            this.MinimumKeyLength = 2048;
            this.KeyStorageProviders = "Microsoft Platform Crypto Provider,Microsoft Software Key Storage Provider";
            this.RequireTPM = false;

            this.SubjectNameFormat = DeviceEnrollmentCertificateContentService.GetDefaultSubjectNameFormat(this.AttestationSource);
            this.SubjectAltNamesFormat = DeviceEnrollmentCertificateContentService.SerializeSubjectAltNames(
                DeviceEnrollmentCertificateContentService.GetDefaultSubjectAltNamesFormat(this.AttestationSource)
            );

            this.ConcurrencyToken = Guid.NewGuid().ToString();
        }

        /// <summary>Builds a profile from administrator edits on top of the defaults for the attestation source.</summary>
        public DBDeviceEnrollmentProfile(
            string tenantID,
            string caid,
            DeviceEnrollmentProfileModel administratorEdits
        ) : this(tenantID, caid, administratorEdits?.AttestationSource ?? string.Empty){
            // The chained constructor has already run and read AttestationSource through ?., so a
            // null argument reaches this check and throws ArgumentNullException.
            ArgumentNullException.ThrowIfNull(administratorEdits);
            this.Name = (administratorEdits.Name ?? string.Empty).Trim();
            this.Enabled = administratorEdits.Enabled;
            this.AllowedGroupSIDs = administratorEdits.AllowedGroupSIDs ?? string.Empty;
            this.AllowedEntraGroupIDs = administratorEdits.AllowedEntraGroupIDs ?? string.Empty;
            this.AllowedEKUs = administratorEdits.AllowedEKUs ?? string.Empty;
            this.CertificateLifetimeDays = administratorEdits.CertificateLifetimeDays;
            this.MaxEnrollmentsPerMachinePerDay = administratorEdits.MaxEnrollmentsPerMachinePerDay;
            // A null KeyAlgorithm is stored as empty, replacing the RSA default; MinimumKeyLength,
            // the lifetime and the daily limit are copied even when they are 0.
            this.KeyAlgorithm = administratorEdits.KeyAlgorithm ?? string.Empty;
            this.MinimumKeyLength = administratorEdits.MinimumKeyLength;
            // Splits the submitted list, keeps one of each entry using case-sensitive ordinal
            // comparison, and rejoins the entries with commas. For example, entries A, a and A
            // keep A and a once each. A null list is split as an empty string, and the result
            // overwrites the default providers.
            this.KeyStorageProviders = string.Join(",",
                ELDETRAObjectValidatorService.SplitDeviceEnrollmentPolicyList(administratorEdits.KeyStorageProviders ?? string.Empty).Distinct(StringComparer.Ordinal));
            this.RequireTPM = administratorEdits.RequireTPM;

            // A null value keeps the attestation-source default computed by the chained
            // constructor; any non-null value, even an empty string, replaces it.
            if(administratorEdits.SubjectNameFormat != null){
                this.SubjectNameFormat = administratorEdits.SubjectNameFormat;
            }
            // Submitted alt names pass through the same serializer as the defaults, so the stored
            // string comes from one function in both cases.
            if(administratorEdits.SubjectAltNamesFormat != null){
                this.SubjectAltNamesFormat = DeviceEnrollmentCertificateContentService.SerializeSubjectAltNames(administratorEdits.SubjectAltNamesFormat);
            }
        }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("ProfileID")]
        public string ProfileID { get; set; }

        [JsonPropertyName("Name")]
        public string Name { get; set; } = string.Empty;

        [JsonPropertyName("AttestationSource")]
        public string AttestationSource { get; set; } = string.Empty;

        [JsonPropertyName("Enabled")]
        public bool Enabled { get; set; }

        [JsonPropertyName("AllowedGroupSIDs")]
        public string AllowedGroupSIDs { get; set; } = string.Empty;

        [JsonPropertyName("AllowedEntraGroupIDs")]
        public string AllowedEntraGroupIDs { get; set; } = string.Empty;

        [JsonPropertyName("AllowedEKUs")]
        public string AllowedEKUs { get; set; } = string.Empty;

        [JsonPropertyName("CertificateLifetimeDays")]
        public int CertificateLifetimeDays { get; set; }

        [JsonPropertyName("MaxEnrollmentsPerMachinePerDay")]
        public int MaxEnrollmentsPerMachinePerDay { get; set; }

        [JsonPropertyName("KeyAlgorithm")]
        public string KeyAlgorithm { get; set; } = string.Empty;

        [JsonPropertyName("MinimumKeyLength")]
        public int MinimumKeyLength { get; set; }

        [JsonPropertyName("KeyStorageProviders")]
        public string KeyStorageProviders { get; set; } = string.Empty;

        [JsonPropertyName("RequireTPM")]
        public bool RequireTPM { get; set; }

        [JsonPropertyName("SubjectNameFormat")]
        public string SubjectNameFormat { get; set; } = string.Empty;

        [JsonPropertyName("SubjectAltNamesFormat")]
        public string SubjectAltNamesFormat { get; set; } = string.Empty;

        [JsonPropertyName("TemplateOID")]
        public string TemplateOID { get; set; } = string.Empty;

        [JsonPropertyName("XCEPTemplateName")]
        public string XCEPTemplateName { get; set; } = string.Empty;

        [JsonPropertyName("MajorRevision")]
        public int MajorRevision { get; set; }

        [JsonPropertyName("MinorRevision")]
        public int MinorRevision { get; set; }

        /// <summary>Optimistic-concurrency token.</summary>
        [JsonPropertyName("ConcurrencyToken")]
        public string ConcurrencyToken { get; set; } = string.Empty;
    }
}
