/*
 * Defines a JSON-serializable audit entry built from a stored attestation CA row plus a root flag
 * that the caller supplies.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models{

    /// <summary>
    /// DTO carrying the audit-relevant projection of a DBCAAttestationCAModel: thumbprint,
    /// display name, the root flag and the CRL check flag. The certificate PEM and the
    /// tenant, CA and sub identifiers are not included.
    /// </summary>
    public class CAAttestationCAAudit
    {
        [JsonPropertyName("Thumbprint")]
        public string Thumbprint { get; set; } = string.Empty;

        [JsonPropertyName("DisplayName")]
        public string DisplayName{ get; set; } = string.Empty;

        public CAAttestationCAAudit(){
        }

        /// <summary>
        /// The root flag comes in as a parameter because DBCAAttestationCAModel has no such field;
        /// the other three values are copied from the row, and a null row throws as soon as its
        /// Thumbprint is read.
        /// </summary>
        public CAAttestationCAAudit(DBCAAttestationCAModel attestationCA, bool isRoot){
            this.Thumbprint = attestationCA.Thumbprint;
            this.DisplayName = attestationCA.DisplayName;
            this.IsRoot = isRoot;
            this.CheckCRL = attestationCA.CheckCRL;
        }

        [JsonPropertyName("IsRoot")]
        public bool IsRoot { get; set; }

        [JsonPropertyName("CheckCRL")]
        public bool CheckCRL{ get; set; }
    }
}
