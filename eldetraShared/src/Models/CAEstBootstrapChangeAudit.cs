/*
 * Records an EST bootstrap configuration change for auditing: the old and new mode, plus which
 * trust entries were added, removed or edited. The parameterized constructor turns each list of
 * database trust models into a list of CAEstBootstrapTrustAudit, each holding the type, trusted
 * value, display name and CRL flag. JSON property names are fixed by attributes, so renaming a C#
 * property keeps the serialized keys. All three lists start empty, so an instance built with the
 * parameterless constructor serializes them as empty arrays rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CAEstBootstrapChangeAudit
    {
        [JsonPropertyName("OldMode")]
        public EstBootstrapMode OldMode { get; set; }
        [JsonPropertyName("NewMode")]
        public EstBootstrapMode NewMode { get; set; }
        [JsonPropertyName("AddedTrusts")]
        public List<CAEstBootstrapTrustAudit> AddedTrusts { get; set; } = new();
        [JsonPropertyName("RemovedTrusts")]
        public List<CAEstBootstrapTrustAudit> RemovedTrusts { get; set; } = new();
        [JsonPropertyName("EditedTrusts")]
        public List<CAEstBootstrapTrustAudit> EditedTrusts { get; set; } = new();
        public CAEstBootstrapChangeAudit()
        {
        }
        /// <summary>
        /// None of the three lists may be null, because calling Select on null throws
        /// ArgumentNullException; an empty list gives an empty audit list.
        /// </summary>
        public CAEstBootstrapChangeAudit(
            EstBootstrapMode oldMode,
            EstBootstrapMode newMode,
            List<DBCAEstBootstrapTrustModel> addedTrusts,
            List<DBCAEstBootstrapTrustModel> removedTrusts,
            List<DBCAEstBootstrapTrustModel> editedTrusts)
        {
            OldMode = oldMode;
            NewMode = newMode;
            // ToList builds a new list right away, so later changes to the caller's list do not
            // change this audit record.
            AddedTrusts = addedTrusts.Select(trust => new CAEstBootstrapTrustAudit(trust)).ToList();
            RemovedTrusts = removedTrusts.Select(trust => new CAEstBootstrapTrustAudit(trust)).ToList();
            EditedTrusts = editedTrusts.Select(trust => new CAEstBootstrapTrustAudit(trust)).ToList();
        }
    }

    public class CAEstBootstrapTrustAudit
    {
        [JsonPropertyName("TrustType")]
        public EstBootstrapTrustType TrustType { get; set; }
        [JsonPropertyName("TrustedValue")]
        public string TrustedValue { get; set; } = string.Empty;
        [JsonPropertyName("DisplayName")]
        public string DisplayName { get; set; } = string.Empty;
        [JsonPropertyName("CheckCRL")]
        public bool CheckCRL { get; set; }

        public CAEstBootstrapTrustAudit()
        {
        }

        /// <summary>
        /// Only these four values are copied from the database model, and trust must not be null.
        /// </summary>
        public CAEstBootstrapTrustAudit(DBCAEstBootstrapTrustModel trust)
        {
            TrustType = trust.TrustType;
            TrustedValue = trust.TrustedValue;
            DisplayName = trust.DisplayName;
            CheckCRL = trust.CheckCRL;
        }
    }
}
