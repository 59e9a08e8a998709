/*
 * Gathers the inputs for registering a domain under a CA template: the CA and template IDs, the
 * domain, owner and requester lists, notification settings and optional DNS challenge credentials.
 * Three constructors each fill a different subset: the IDs only from a template details model, the
 * IDs plus owners, requesters and domain from a template record, or the same values from raw IDs.
 * Anything a constructor does not set keeps its default.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Model used to create new domain registration request
    /// </summary>
    public class NewDomainRegistrationRequest
    {
        public NewDomainRegistrationRequest()
        {
        }

        /// <summary>
        /// Copies only the CA and template IDs. Domain stays null and the owner and requester lists
        /// stay empty until they are set.
        /// </summary>
        public NewDomainRegistrationRequest(TemplateDetailsModel template)
        {
            CAID = template.CAID;
            TemplateID = template.TemplateID;
        }

        public NewDomainRegistrationRequest(DBCATemplates template, List<SSHManWeb.Shared.Models.AADObjectModel> owners, List<SSHManWeb.Shared.Models.AADObjectModel> requesters, string domain)
        {
            CAID = template.CAID;
            TemplateID = template.TemplateID;
            Owners = owners;
            Requesters = requesters;
            Domain = domain;
        }

        /// <summary>
        /// Gives the same result as the template-record constructor, but takes the IDs directly and
        /// puts the domain before the lists.
        /// </summary>
        public NewDomainRegistrationRequest(string cAID, string templateID, string domain, List<SSHManWeb.Shared.Models.AADObjectModel> owners, List<SSHManWeb.Shared.Models.AADObjectModel> requesters)
        {
            CAID = cAID;
            TemplateID = templateID;
            Domain = domain;
            Owners = owners;
            Requesters = requesters;
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; }

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; }

        [JsonPropertyName("Domain")]
        public string Domain { get; set; }

        [JsonPropertyName("Owners")]
        public List<SSHManWeb.Shared.Models.AADObjectModel> Owners { get; set; } = [];

        [JsonPropertyName("Requesters")]
        public List<SSHManWeb.Shared.Models.AADObjectModel> Requesters { get; set; } = [];

        [JsonPropertyName("RequestersOnly")]
        public List<SSHManWeb.Shared.Models.AADObjectModel> RequestersOnly { get; set; } = [];

        [JsonPropertyName("NotificationEmails")]
        public List<string> NotificationEmails { get; set; } = [];

        [JsonPropertyName("SendToNotificationEmailsOnly")]
        public bool SendToNotificationEmailsOnly { get; set; }

        /// <summary>
        /// The three notification flags default to true, so a request that never sets them opts in
        /// to all three kinds of notice.
        /// </summary>
        [JsonPropertyName("NotifyDomainModifications")]
        public bool NotifyDomainModifications { get; set; } = true;

        [JsonPropertyName("NotifyCertExpiringSoon")]
        public bool NotifyCertExpiringSoon { get; set; } = true;

        [JsonPropertyName("NotifyCertRenewalInAkv")]
        public bool NotifyCertRenewalInAkv { get; set; } = true;

        /// <summary>
        /// Nullable, and no constructor sets it; null means no DNS challenge credentials were
        /// supplied.
        /// </summary>
        [JsonPropertyName("DnsChallengeCredentials")]
        public SSHManWeb.Shared.Models.DnsChallengeCredentials? DnsChallengeCredentials { get; set; }
    }
}
