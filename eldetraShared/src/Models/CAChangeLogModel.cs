/*
 * Turns one CA change-audit record into a JSON-serializable log entry, adding a friendly name and
 * a summary, plus optional template type, MDM provider and changed-setting details. The shorter
 * constructor chains to the full one with empty strings and an empty list, so both paths set every
 * property.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CAChangeLogModel
    {
        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; } = string.Empty;

        [JsonPropertyName("DateRequested")]
        public DateTimeOffset DateRequested { get; set; }

        [JsonPropertyName("Requester")]
        public string Requester { get; set; } = string.Empty;

        [JsonPropertyName("Action")]
        public string Action { get; set; } = string.Empty;

        [JsonPropertyName("Summary")]
        public string Summary { get; set; } = string.Empty;

        [JsonPropertyName("TemplateType")]
        public string TemplateType { get; set; } = string.Empty;

        [JsonPropertyName("MDMProvider")]
        public string MDMProvider { get; set; } = string.Empty;

        [JsonPropertyName("ChangedSettings")]
        public List<string> ChangedSettings { get; set; } = new();

        /// <summary>
        /// System.Text.Json uses this when deserializing; any property absent from the JSON keeps
        /// its empty default.
        /// </summary>
        [JsonConstructor]
        public CAChangeLogModel()
        {
        }

        public CAChangeLogModel(DBCAChangeAudit caChange, string caFriendlyName, string summary)
            : this(caChange, caFriendlyName, summary, string.Empty, string.Empty, new List<string>())
        {
        }

        public CAChangeLogModel(DBCAChangeAudit caChange, string caFriendlyName, string summary, string templateType, string mdmProvider, List<string> changedSettings)
        {
            // SpecifyKind relabels the stored time as UTC without shifting it, so the offset comes
            // out as zero; for example, 10:00 with an unspecified kind becomes 10:00 +00:00.
            DateRequested = new DateTimeOffset(DateTime.SpecifyKind(caChange.DateRequested, DateTimeKind.Utc));
            CAID = caChange.CAID;
            CAFriendlyName = caFriendlyName;
            Requester = caChange.Requester;
            Action = caChange.Action;
            Summary = summary;
            TemplateType = templateType;
            MDMProvider = mdmProvider;
            // The caller's list is stored by reference, so later changes to that list show up in
            // this entry.
            ChangedSettings = changedSettings;
        }
    }
}
