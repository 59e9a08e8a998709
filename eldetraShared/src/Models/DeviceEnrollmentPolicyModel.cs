/*
 * Holds one CA's device enrollment policy as a JSON-bound model. It can be built empty for
 * deserialization, from explicit values, or from a policy record plus its profile records. The
 * record constructor turns each profile record into a profile model, sorted by name.
 * CopyEditableFields builds a new policy with only the constructor fields and the concurrency
 * token, so DeletedProfiles, Warnings and CEPURLs start empty in the copy.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DeviceEnrollmentPolicyModel
    {
        public DeviceEnrollmentPolicyModel()
        {
        }

        public DeviceEnrollmentPolicyModel(string caID, bool enabled,
            string templateID, string enrollmentBaseURL, string allowedClientRealms,
            string forestKeyRealms,
            int maxEnrollmentsPerSubscriptionPerDay,
            List<DeviceEnrollmentProfileModel> profiles)
        {
            CAID = caID;
            Enabled = enabled;
            TemplateID = templateID;
            EnrollmentBaseURL = enrollmentBaseURL;
            AllowedClientRealms = allowedClientRealms;
            ForestKeyRealms = forestKeyRealms;
            MaxEnrollmentsPerSubscriptionPerDay = maxEnrollmentsPerSubscriptionPerDay;
            Profiles = profiles;
        }

        /// <summary>
        /// Throws on a null policy or profile list. The forest key realms come from the separate
        /// argument, not from the policy record.
        /// </summary>
        public DeviceEnrollmentPolicyModel(DBDeviceEnrollmentPolicy policy, string forestKeyRealms,
            List<DBDeviceEnrollmentProfile> profiles)
        {
            ArgumentNullException.ThrowIfNull(policy);
            ArgumentNullException.ThrowIfNull(profiles);

            CAID = policy.CAID;
            Enabled = policy.Enabled;
            TemplateID = policy.TemplateID;
            EnrollmentBaseURL = policy.EnrollmentBaseURL;
            AllowedClientRealms = policy.AllowedClientRealms;
            MaxEnrollmentsPerSubscriptionPerDay = policy.MaxEnrollmentsPerSubscriptionPerDay;
            // A null realm string becomes empty, so the property never ends up null on this path.
            ForestKeyRealms = forestKeyRealms ?? string.Empty;
            // Sorting is ordinal and ignores case, so "alpha" comes before "Beta". Each record
            // becomes a new profile model in a new list.
            Profiles = profiles
                .OrderBy(profile => profile.Name, StringComparer.OrdinalIgnoreCase)
                .Select(profile => new DeviceEnrollmentProfileModel(profile))
                .ToList();
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("Enabled")]
        public bool Enabled { get; set; }

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; } = string.Empty;

        [JsonPropertyName("EnrollmentBaseURL")]
        public string EnrollmentBaseURL { get; set; } = string.Empty;

        [JsonPropertyName("AllowedClientRealms")]
        public string AllowedClientRealms { get; set; } = string.Empty;

        [JsonPropertyName("ForestKeyRealms")]
        public string ForestKeyRealms { get; set; } = string.Empty;

        [JsonPropertyName("MaxEnrollmentsPerSubscriptionPerDay")]
        public int MaxEnrollmentsPerSubscriptionPerDay { get; set; }

        /// <summary>
        /// Profiles has no initializer, so the parameterless constructor leaves it null unless the
        /// JSON supplies it.
        /// </summary>
        [JsonPropertyName("Profiles")]
        public List<DeviceEnrollmentProfileModel> Profiles { get; set; }

        [JsonPropertyName("ConcurrencyToken")]
        public string ConcurrencyToken { get; set; } = string.Empty;

        [JsonPropertyName("DeletedProfiles")]
        public List<DeviceEnrollmentProfileModel> DeletedProfiles { get; set; } = new();

        [JsonPropertyName("Warnings")]
        public List<string> Warnings { get; set; } = new();

        [JsonPropertyName("CEPURLs")]
        public List<string> CEPURLs { get; set; } = new();

        /// <summary>
        /// Each profile is copied through its own CopyEditableFields, so the copy shares no profile
        /// objects with this one. A null Profiles list stays null because of the null-conditional
        /// call.
        /// </summary>
        public DeviceEnrollmentPolicyModel CopyEditableFields() =>
            new(CAID, Enabled, TemplateID, EnrollmentBaseURL,
                AllowedClientRealms, ForestKeyRealms,
                MaxEnrollmentsPerSubscriptionPerDay,
                Profiles?.Select(profile => profile.CopyEditableFields()).ToList())
            {
                // The initializer runs after the constructor, so the token is the only field
                // copied beyond the constructor arguments.
                ConcurrencyToken = ConcurrencyToken
            };
    }
}
