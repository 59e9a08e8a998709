/*
 * Bundles a tenant, a CA, the CA's friendly name and a SCEP challenge value with the list of local
 * CA entries for that CA. It serializes to JSON under property names that match the C# names.
 */
using SSHManWeb.Shared.Services;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Data model for setting up a static scep template and creation of a kv
    /// </summary>
    public class MSPStaticScepEnrollmentModel
    {
        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; } = string.Empty;

        [JsonPropertyName("SCEPChallenge")]
        public string SCEPChallenge { get; set; } = string.Empty;

        /// <summary>
        /// Starts as an empty list, so a payload that omits LocalCAs still gives callers a non-null
        /// list to enumerate.
        /// </summary>
        [JsonPropertyName("LocalCAs")]
        public List<MSPLocalCAModel> LocalCAs { get; set; } = [];

        [JsonConstructor]
        public MSPStaticScepEnrollmentModel()
        {
        }

        public MSPStaticScepEnrollmentModel(string tenantID, string caID, string caFriendlyName, string scepChallenge, List<MSPLocalCAModel> localCAs)
        {
            TenantID = tenantID;
            CAID = caID;
            CAFriendlyName = caFriendlyName;
            SCEPChallenge = scepChallenge;
            // Stores the caller's list itself, not a copy, so later changes to that list show up
            // here; passing null replaces the empty default.
            LocalCAs = localCAs;
        }
    }
}
