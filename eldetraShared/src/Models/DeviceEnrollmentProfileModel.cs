/*
 * Models one device enrollment profile, along with the payloads for revoking certificates issued
 * under deleted profiles. A profile is built either from values or from a database record, and the
 * record's subject-alternative-name format is read through
 * DeviceEnrollmentCertificateContentService.ReadSubjectAltNames. CopyEditableFields reduces a
 * profile to its editable fields, and HasSameEditableFieldsAs compares two such reductions as
 * JSON. The revocation types carry the deleted profile's certificate count, the thumbprints to
 * skip, a result for each certificate built through the Revoked or Failed factories, and an
 * aggregate of revoked thumbprints, failures and the remaining count.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using eldetra.Shared.Services;
using Org.BouncyCastle.Asn1.X509;

namespace eldetra.Shared.Models
{
    public class DeviceEnrollmentProfileModel
    {
        public DeviceEnrollmentProfileModel()
        {
        }

        /// <summary>
        /// Sets only the eight arguments. ProfileID stays null, and the key, subject and template
        /// fields keep their property defaults until an initializer sets them, as
        /// CopyEditableFields does.
        /// </summary>
        public DeviceEnrollmentProfileModel(string name, bool enabled,
            string attestationSource, string allowedGroupSIDs, string allowedEntraGroupIDs, string allowedEKUs,
            int certificateLifetimeDays, int maxEnrollmentsPerMachinePerDay)
        {
            Name = name;
            Enabled = enabled;
            AttestationSource = attestationSource;
            AllowedGroupSIDs = allowedGroupSIDs;
            AllowedEntraGroupIDs = allowedEntraGroupIDs;
            AllowedEKUs = allowedEKUs;
            CertificateLifetimeDays = certificateLifetimeDays;
            MaxEnrollmentsPerMachinePerDay = maxEnrollmentsPerMachinePerDay;
        }

        /// <summary>
        /// Copies every stored field except EntraEnrollmentURL, which keeps its empty default.
        /// </summary>
        public DeviceEnrollmentProfileModel(DBDeviceEnrollmentProfile profile)
        {
            ArgumentNullException.ThrowIfNull(profile);

            ProfileID = profile.ProfileID;
            Name = profile.Name;
            Enabled = profile.Enabled;
            AttestationSource = profile.AttestationSource;
            AllowedGroupSIDs = profile.AllowedGroupSIDs;
            AllowedEntraGroupIDs = profile.AllowedEntraGroupIDs;
            AllowedEKUs = profile.AllowedEKUs;
            CertificateLifetimeDays = profile.CertificateLifetimeDays;
            MaxEnrollmentsPerMachinePerDay = profile.MaxEnrollmentsPerMachinePerDay;
            KeyAlgorithm = profile.KeyAlgorithm;
            MinimumKeyLength = profile.MinimumKeyLength;
            KeyStorageProviders = profile.KeyStorageProviders;
            RequireTPM = profile.RequireTPM;
            SubjectNameFormat = profile.SubjectNameFormat;

            // A null result from ReadSubjectAltNames becomes an empty list, so profiles built from
            // records never have a null SAN list.
            SubjectAltNamesFormat = DeviceEnrollmentCertificateContentService.ReadSubjectAltNames(profile.SubjectAltNamesFormat)
                ?? new List<SubjectAlternateNameModel>();

            TemplateOID = profile.TemplateOID;
            XCEPTemplateName = profile.XCEPTemplateName;
            MajorRevision = profile.MajorRevision;
            MinorRevision = profile.MinorRevision;
        }

        /// <summary>
        /// ProfileID has no default and is not set by the values constructor, so it is null until
        /// assigned.
        /// </summary>
        [JsonPropertyName("ProfileID")]
        public string ProfileID { get; set; }

        [JsonPropertyName("Name")]
        public string Name { get; set; } = string.Empty;

        [JsonPropertyName("Enabled")]
        public bool Enabled { get; set; }

        [JsonPropertyName("AttestationSource")]
        public string AttestationSource { get; set; } = string.Empty;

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

        /// <summary>
        /// These defaults apply only to the parameterless and values constructors; the record
        /// constructor overwrites them.
        /// </summary>
        [JsonPropertyName("KeyAlgorithm")]
        public string KeyAlgorithm { get; set; } = "RSA";

        [JsonPropertyName("MinimumKeyLength")]
        public int MinimumKeyLength { get; set; } = 2048;

        [JsonPropertyName("KeyStorageProviders")]
        public string KeyStorageProviders { get; set; } = "Microsoft Platform Crypto Provider,Microsoft Software Key Storage Provider";

        [JsonPropertyName("RequireTPM")]
        public bool RequireTPM { get; set; }

        /// <summary>
        /// SubjectNameFormat and SubjectAltNamesFormat have no defaults and are null after the
        /// parameterless constructor unless the JSON supplies them.
        /// </summary>
        [JsonPropertyName("SubjectNameFormat")]
        public string SubjectNameFormat { get; set; }

        [JsonPropertyName("SubjectAltNamesFormat")]
        public List<SubjectAlternateNameModel> SubjectAltNamesFormat { get; set; }

        [JsonPropertyName("TemplateOID")]
        public string TemplateOID { get; set; } = string.Empty;

        [JsonPropertyName("XCEPTemplateName")]
        public string XCEPTemplateName { get; set; } = string.Empty;

        [JsonPropertyName("MajorRevision")]
        public int MajorRevision { get; set; }

        [JsonPropertyName("MinorRevision")]
        public int MinorRevision { get; set; }

        /// <summary>
        /// CopyEditableFields does not carry this field, so it never affects
        /// HasSameEditableFieldsAs.
        /// </summary>
        [JsonPropertyName("EntraEnrollmentURL")]
        public string EntraEnrollmentURL { get; set; } = string.Empty;

        /// <summary>
        /// TemplateOID, XCEPTemplateName, MajorRevision, MinorRevision and EntraEnrollmentURL are
        /// left at their defaults in the copy. Each SAN entry is rebuilt from its SanType and
        /// SanValue, so the copy does not share entry objects with the original.
        /// </summary>
        public DeviceEnrollmentProfileModel CopyEditableFields() => new DeviceEnrollmentProfileModel(
            Name, Enabled, AttestationSource,
            AllowedGroupSIDs, AllowedEntraGroupIDs, AllowedEKUs,
            CertificateLifetimeDays, MaxEnrollmentsPerMachinePerDay)
        {
            ProfileID = ProfileID,
            KeyAlgorithm = KeyAlgorithm,
            MinimumKeyLength = MinimumKeyLength,
            KeyStorageProviders = KeyStorageProviders,
            RequireTPM = RequireTPM,
            SubjectNameFormat = SubjectNameFormat,
            // A null list stays null.
            SubjectAltNamesFormat = SubjectAltNamesFormat
                ?.Select(subjectAltNameFormat => new SubjectAlternateNameModel(subjectAltNameFormat.SanType, subjectAltNameFormat.SanValue))
                .ToList()
        };

        /// <summary>
        /// Both sides are reduced with CopyEditableFields and serialized with default options, then
        /// the strings are compared ordinally. Template fields and EntraEnrollmentURL are reset in
        /// both copies, so differences there are ignored. SAN order and letter case do count: "RSA"
        /// against "rsa" gives false, and so do the same SAN entries in another order.
        /// </summary>
        public bool HasSameEditableFieldsAs(DeviceEnrollmentProfileModel otherProfile)
        {
            // A null argument throws instead of returning false.
            ArgumentNullException.ThrowIfNull(otherProfile);

            string left = JsonSerializer.Serialize(CopyEditableFields());
            string right = JsonSerializer.Serialize(otherProfile.CopyEditableFields());
            return left.Equals(right, StringComparison.Ordinal);
        }
    }

    public class DeviceEnrollmentDeletedProfileModel
    {
        public DeviceEnrollmentDeletedProfileModel()
        {
        }

        public DeviceEnrollmentDeletedProfileModel(string profileID, string profileName, int validCertificateCount)
        {
            ProfileID = profileID;
            ProfileName = profileName;
            ValidCertificateCount = validCertificateCount;
        }

        [JsonPropertyName("ProfileID")]
        public string ProfileID { get; set; } = string.Empty;

        [JsonPropertyName("ProfileName")]
        public string ProfileName { get; set; } = string.Empty;

        [JsonPropertyName("ValidCertificateCount")]
        public int ValidCertificateCount { get; set; }
    }

    public class DeviceEnrollmentDeletedProfileRevocationRequestModel
    {
        public DeviceEnrollmentDeletedProfileRevocationRequestModel()
        {
        }

        /// <summary>
        /// The list is stored as given, so a null argument replaces the empty default with null.
        /// </summary>
        public DeviceEnrollmentDeletedProfileRevocationRequestModel(List<string> skippedThumbprints)
        {
            SkippedThumbprints = skippedThumbprints;
        }

        [JsonPropertyName("SkippedThumbprints")]
        public List<string> SkippedThumbprints { get; set; } = new();
    }

    public class DeviceEnrollmentCertificateRevocationModel
    {
        public DeviceEnrollmentCertificateRevocationModel()
        {
        }

        /// <summary>
        /// Private, so a result with state can only come from Revoked or Failed. The public
        /// parameterless constructor serves deserialization.
        /// </summary>
        private DeviceEnrollmentCertificateRevocationModel(string thumbprint, bool isRevoked, string failureReason)
        {
            Thumbprint = thumbprint;
            IsRevoked = isRevoked;
            FailureReason = failureReason;
        }

        [JsonPropertyName("Thumbprint")]
        public string Thumbprint { get; set; } = string.Empty;

        [JsonPropertyName("IsRevoked")]
        public bool IsRevoked { get; set; }

        [JsonPropertyName("FailureReason")]
        public string FailureReason { get; set; } = string.Empty;

        /// <summary>
        /// Revoked always has an empty FailureReason; Failed always has IsRevoked false and keeps
        /// the given reason.
        /// </summary>
        public static DeviceEnrollmentCertificateRevocationModel Revoked(string thumbprint) =>
            new DeviceEnrollmentCertificateRevocationModel(thumbprint, true, string.Empty);

        public static DeviceEnrollmentCertificateRevocationModel Failed(string thumbprint, string failureReason) =>
            new DeviceEnrollmentCertificateRevocationModel(thumbprint, false, failureReason);
    }

    public class DeviceEnrollmentDeletedProfileRevocationModel
    {
        public DeviceEnrollmentDeletedProfileRevocationModel()
        {
        }

        /// <summary>
        /// All three values are stored as given; null lists replace the empty defaults.
        /// </summary>
        public DeviceEnrollmentDeletedProfileRevocationModel(List<string> revokedThumbprints,
            List<DeviceEnrollmentCertificateRevocationModel> failedRevocations, int remainingCertificateCount)
        {
            RevokedThumbprints = revokedThumbprints;
            FailedRevocations = failedRevocations;
            RemainingCertificateCount = remainingCertificateCount;
        }

        [JsonPropertyName("RevokedThumbprints")]
        public List<string> RevokedThumbprints { get; set; } = new();

        [JsonPropertyName("FailedRevocations")]
        public List<DeviceEnrollmentCertificateRevocationModel> FailedRevocations { get; set; } = new();

        [JsonPropertyName("RemainingCertificateCount")]
        public int RemainingCertificateCount { get; set; }
    }
}
