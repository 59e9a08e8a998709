using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Both lists start empty, so a user with no pending requests gets two empty arrays rather than
    /// nulls.
    /// </summary>
    public class PendingRequestsModel
    {
        /// <summary>
        /// List of pending requests associated with objects that the user is an owner of.
        /// </summary>
        [JsonPropertyName("PendingRequestsToApprove")]
        public List<DBDomainRegistrationReqModel> PendingRequestsToApprove { get; set; } = [];

        /// <summary>
        /// List of pending requests submitted by the user.
        /// </summary>
        [JsonPropertyName("MyPendingRequests")]
        public List<DBDomainRegistrationReqModel> MyPendingRequests { get; set; } = [];

        public PendingRequestsModel()
        {
        }
    }
}
