/*
 * Holds three lists of attestation CA audit entries (added, removed and edited), which are
 * serialized together as one JSON object under the names given in the attributes.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models{

    public class CAAttestationCAChangeAudit
    {
        [JsonPropertyName("AddedAttestationCAs")]
        public List<CAAttestationCAAudit> AddedAttestationCAs { get; set; } = new();

        [JsonPropertyName("RemovedAttestationCAs")]
        public List<CAAttestationCAAudit> RemovedAttestationCAs { get; set; } = new();

        [JsonPropertyName("EditedAttestationCAs")]
        public List<CAAttestationCAAudit> EditedAttestationCAs { get; set; } = new();

        public CAAttestationCAChangeAudit()
        {
        }
        /// <summary>
        /// Stores the three list references as given, without copying them; passing null for any of
        /// them replaces the empty default list with null.
        /// </summary>
        public CAAttestationCAChangeAudit(
            List<CAAttestationCAAudit> addedAttestationCAs,
            List<CAAttestationCAAudit> removedAttestationCAs,
            List<CAAttestationCAAudit> editedAttestationCAs)
        {
            this.AddedAttestationCAs = addedAttestationCAs;
            this.RemovedAttestationCAs = removedAttestationCAs;
            this.EditedAttestationCAs = editedAttestationCAs;
        }
    }
}
