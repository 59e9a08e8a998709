/*
 * Holds a support request as stored: the query, contact details, severity and resolution state,
 * keyed by a GUID string. One constructor builds it from the submitted request plus the caller's
 * claims. The other copies an existing record field by field.
 */
using SSHManWeb.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBSupportReq
    {
        [JsonPropertyName("RequestID")]
        [Key]
        public string RequestID { get; set; } = Guid.NewGuid().ToString();

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("SupportQuery")]
        public string SupportQuery { get; set; }

        [JsonPropertyName("Requester")]
        public string Requester { get; set; }

        [JsonPropertyName("Severity")]
        public int Severity { get; set; }

        [JsonPropertyName("ContactEmail")]
        public string ContactEmail { get; set; }

        [JsonPropertyName("ContactPhone")]
        public string ContactPhone { get; set; }

        [JsonPropertyName("CallPrefered")]
        public bool CallPrefered { get; set; }

        [JsonPropertyName("Resolved")]
        public bool Resolved { get; set; }

        /// <summary>
        /// Uses local server time, not UTC, taken when the instance is constructed; the copy
        /// constructor replaces it with the source's value.
        /// </summary>
        [JsonPropertyName("DateCreated")]
        public DateTime DateCreated { get; set; } = DateTime.Now;

        /// <summary>
        /// Nullable; neither constructor sets it except by copying it from another record.
        /// </summary>
        [JsonPropertyName("DateResolved")]
        public DateTime? DateResolved { get; set; }

        public DBSupportReq() { }

        /// <summary>
        /// Requester and TenantID come from the claims rather than the request body, and severity
        /// is passed in separately. Resolved stays false and a new RequestID is generated.
        /// </summary>
        public DBSupportReq(SupportRequestModel supportReq, UserInfoFromClaimsModel userClaimInfo, int severity)
        {
            this.SupportQuery = supportReq.SupportQuery;
            this.Requester = userClaimInfo.UserName;
            this.TenantID = userClaimInfo.TenantId;
            this.Severity = severity;
            this.ContactEmail = supportReq.ContactEmail;
            this.ContactPhone = supportReq.ContactPhone;
            this.CallPrefered = supportReq.CallPrefered;
        }

        /// <summary>
        /// Copies every property, including RequestID and DateCreated, so the copy has the same key
        /// as the source; the defaults run first but are then overwritten.
        /// </summary>
        public DBSupportReq(DBSupportReq dBSupport)
        {
            this.RequestID = dBSupport.RequestID;
            this.TenantID = dBSupport.TenantID;
            this.SupportQuery = dBSupport.SupportQuery;
            this.Requester = dBSupport.Requester;
            this.Severity = dBSupport.Severity;
            this.ContactEmail = dBSupport.ContactEmail;
            this.ContactPhone = dBSupport.ContactPhone;
            this.CallPrefered = dBSupport.CallPrefered;
            this.Resolved = dBSupport.Resolved;
            this.DateCreated = dBSupport.DateCreated;
            this.DateResolved = dBSupport.DateResolved;
        }
    }
}
