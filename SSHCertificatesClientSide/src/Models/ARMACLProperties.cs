using Newtonsoft.Json;

namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// The properties of an ARM role assignment.
    /// </summary>
    public class ARMACLProperties
    {
        /// <summary>Where the role applies, e.g. "/subscriptions/{guid}/resourceGroups/{name}".</summary>
        [JsonProperty("scope")]
        public string Scope { get; set; } = string.Empty;

        /// <summary>The role's full id, ending in the role definition's GUID.</summary>
        [JsonProperty("roleDefinitionId")]
        public string RoleDefinitionId { get; set; } = string.Empty;
    }
}
