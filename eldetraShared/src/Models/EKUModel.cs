/*
 * Carries an extended key usage as an OID with a display name and a selection flag. The copy
 * constructors let a list be duplicated and re-marked without touching the source entries.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class EKUModel
    {
        public EKUModel()
        {
        }

        public EKUModel(EKUModel eku)
        {
            Oid = eku.Oid;
            FriendlyName = eku.FriendlyName;
            Selected = eku.Selected;
        }

        /// <summary>
        /// Copies through the single-argument constructor first, then overwrites Selected, so the
        /// passed flag wins over the source's.
        /// </summary>
        public EKUModel(EKUModel eku, bool selected) : this(eku)
        {
            Selected = selected;
        }

        /// <summary>
        /// Selected starts false.
        /// </summary>
        public EKUModel(string oid, string friendlyName)
        {
            Oid = oid;
            FriendlyName = friendlyName;
        }

        [JsonPropertyName("Oid")]
        public string Oid { get; set; } = null!;

        [JsonPropertyName("FriendlyName")]
        public string FriendlyName { get; set; } = null!;

        [JsonPropertyName("Selected")]
        public bool Selected { get; set; }
    }
}
