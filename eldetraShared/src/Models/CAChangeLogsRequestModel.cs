/*
 * Pairs a CA identifier with an audit request, so that the change logs of that CA can be asked
 * for; the JSON names match the property names.
 */
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CAChangeLogsRequestModel
    {
        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("AuditRequest")]
        public AuditRequestModel AuditRequest { get; set; } = new AuditRequestModel(1000);

        [JsonConstructor]
        public CAChangeLogsRequestModel()
        {
        }

        public CAChangeLogsRequestModel(string caID, AuditRequestModel auditRequest)
        {
            CAID = caID;
            AuditRequest = auditRequest;
        }
    }
}
