/*
 * Builds the domain view model that is serialized to JSON, from one of three sources: a stored
 * domain registration with its ACL rows, a new registration request checked against its CA's email
 * preference, or a CA template with an owner list. The stored-registration constructors do three
 * things: they sort ACL rows into owner, requester and requester-only lists by exact ACL type
 * text, split the stored semicolon-separated notification emails, and blank the DNS challenge
 * secret on the credentials they read. The request and template constructors derive DomainID
 * through CalculateDomainIdHash, which delegates to DBDomainRegistration's own calculation.
 */
using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DomainInformationModel
    {
        /// <summary>
        /// Used by the JSON deserializer and by callers that fill properties themselves; the lists
        /// start empty and the three notify flags start true.
        /// </summary>
        public DomainInformationModel()
        {
        }

        /// <summary>
        /// Maps a stored registration for a caller whose owner and requester status arrive as
        /// flags. IsSubOwner stays false and CAEmailPreference keeps its DefaultOn initializer,
        /// because neither is set here.
        /// </summary>
        public DomainInformationModel(DBDomainRegistration dBDomainRegistration, List<DBDomainsACLs> domainAcls, bool isOwner, bool isReq)
        {
            CAID = dBDomainRegistration.CAID;
            TemplateID = dBDomainRegistration.TemplateID;
            DomainID = dBDomainRegistration.DomainID;
            Domain = dBDomainRegistration.Domain;
            CAFriendlyName = dBDomainRegistration.CAFriendlyName;
            IsOwner = isOwner;
            IsRequester = isReq;

            // ACL type matching is exact and case-sensitive, so a row typed "owner", or with any
            // other unlisted value, is skipped and lands in no list.
            foreach (DBDomainsACLs item in domainAcls)
            {
                AADObjectModel obj = new(item.ObjectId, item.FriendlyName, item.ObjectType);
                if (item.ACLTYPE.Equals("Owner"))
                {
                    DomainOwners.Add(obj);
                }
                else if (item.ACLTYPE.Equals("Requester"))
                {
                    Requesters.Add(obj);
                }
                else if (item.ACLTYPE.Equals("Requester Only"))
                {
                    RequestersOnly.Add(obj);
                }
            }

            if (!string.IsNullOrWhiteSpace(dBDomainRegistration.NotificationEmails))
            {
                this.NotificationEmails = dBDomainRegistration.NotificationEmails.Split(";").ToList();
            }
            this.NotifyDomainModifications = dBDomainRegistration.NotifyDomainModifications;
            this.NotifyCertExpiringSoon = dBDomainRegistration.NotifyCertExpiringSoon;
            this.NotifyCertRenewalInAkv = dBDomainRegistration.NotifyCertRenewalInAkv;
            this.SendToNotificationEmailsOnly = dBDomainRegistration.SendToNotificationEmailsOnly;
            this.DnsChallengeCredentials = dBDomainRegistration.GetDnsCredentials();
            // The secret is cleared on the object returned by GetDnsCredentials before it is
            // exposed through this model; a null result leaves DnsChallengeCredentials null.
            if (this.DnsChallengeCredentials is not null)
            {
                this.DnsChallengeCredentials.Secret = string.Empty;
            }
        }

        /// <summary>
        /// Same mapping as the four-argument overload, plus the caller's sub-owner flag; a change
        /// to the ACL or email handling has to be made in both.
        /// </summary>
        public DomainInformationModel(DBDomainRegistration dBDomainRegistration, List<DBDomainsACLs> domainAcls, bool isOwner, bool isReq, bool isSubOwner)
        {
            CAID = dBDomainRegistration.CAID;
            TemplateID = dBDomainRegistration.TemplateID;
            DomainID = dBDomainRegistration.DomainID;
            Domain = dBDomainRegistration.Domain;
            CAFriendlyName = dBDomainRegistration.CAFriendlyName;
            IsOwner = isOwner;
            IsRequester = isReq;
            IsSubOwner = isSubOwner;


            foreach (DBDomainsACLs item in domainAcls)
            {
                AADObjectModel obj = new(item.ObjectId, item.FriendlyName, item.ObjectType);
                if (item.ACLTYPE.Equals("Owner"))
                {
                    DomainOwners.Add(obj);
                }
                else if (item.ACLTYPE.Equals("Requester"))
                {
                    Requesters.Add(obj);
                }
                else if (item.ACLTYPE.Equals("Requester Only"))
                {
                    RequestersOnly.Add(obj);
                }
            }

            if (!string.IsNullOrWhiteSpace(dBDomainRegistration.NotificationEmails))
            {
                this.NotificationEmails = dBDomainRegistration.NotificationEmails.Split(";").ToList();
            }
            this.NotifyDomainModifications = dBDomainRegistration.NotifyDomainModifications;
            this.NotifyCertExpiringSoon = dBDomainRegistration.NotifyCertExpiringSoon;
            this.NotifyCertRenewalInAkv = dBDomainRegistration.NotifyCertRenewalInAkv;
            this.SendToNotificationEmailsOnly = dBDomainRegistration.SendToNotificationEmailsOnly;
            this.DnsChallengeCredentials = dBDomainRegistration.GetDnsCredentials();
            if (this.DnsChallengeCredentials is not null)
            {
                this.DnsChallengeCredentials.Secret = string.Empty;
            }
        }

        /// <summary>
        /// Builds the model for a domain being registered, so the ID is derived from the domain
        /// name and CA ID rather than read from storage. The DNS credentials are taken as given,
        /// secret included, unlike in the stored-registration constructors. The owner and requester
        /// lists are assigned by reference, not copied, so later edits to the request's lists show
        /// up here too.
        /// </summary>
        public DomainInformationModel(NewDomainRegistrationRequest newDomain, DBCAModel mainCA)
        {
            CAID = newDomain.CAID;
            TemplateID = newDomain.TemplateID;
            DomainID = CalculateDomainIdHash(newDomain.Domain, newDomain.CAID);
            Domain = newDomain.Domain;
            CAFriendlyName = mainCA.CAFriendlyName;
            DnsChallengeCredentials = newDomain.DnsChallengeCredentials;

            DomainOwners = newDomain.Owners;
            Requesters = newDomain.Requesters;
            RequestersOnly = newDomain.RequestersOnly;

            CAEmailPreference = mainCA.CAEmailPreference;

            // The CA's preference overrides the request. ForcedOn keeps the requested addresses,
            // turns all three notifications on and clears SendToNotificationEmailsOnly. ForcedOff
            // drops the addresses and turns everything off. Any other value, DefaultOn included,
            // uses the request's own choices.
            switch (mainCA.CAEmailPreference)
            {
                case CAEmailPreferenceEnum.ForcedOn: // If CA is configured to notify no matter what, force notifc
                    NotificationEmails = newDomain.NotificationEmails;
                    NotifyDomainModifications = true;
                    NotifyCertExpiringSoon = true;
                    NotifyCertRenewalInAkv = true;
                    SendToNotificationEmailsOnly = false;
                    break;

                case CAEmailPreferenceEnum.ForcedOff: // If CA is configured to never notify, force no-notific vals
                    NotificationEmails = new List<string>();
                    NotifyDomainModifications = false;
                    NotifyCertExpiringSoon = false;
                    NotifyCertRenewalInAkv = false;
                    SendToNotificationEmailsOnly = false;
                    break;

                default: // use provided values otherwise
                    NotificationEmails = newDomain.NotificationEmails;
                    NotifyDomainModifications = newDomain.NotifyDomainModifications;
                    NotifyCertExpiringSoon = newDomain.NotifyCertExpiringSoon;
                    NotifyCertRenewalInAkv = newDomain.NotifyCertRenewalInAkv;
                    SendToNotificationEmailsOnly = newDomain.SendToNotificationEmailsOnly;
                    break;
            }
        }

        /// <summary>
        /// Builds a model from a CA template with a caller-supplied domain and CA name; the
        /// notification settings keep their property defaults.
        /// </summary>
        public DomainInformationModel(DBCATemplates template, string domain, string caFriendly, List<AADObjectModel> owners)
        {
            CAID = template.CAID;
            TemplateID = template.TemplateID;
            DomainID = CalculateDomainIdHash(domain, template.CAID);
            Domain = domain;
            CAFriendlyName = caFriendly;
            // DomainOwners and Requesters point at the same list instance, so adding an entry to
            // one also adds it to the other.
            DomainOwners = owners;
            Requesters = owners;
        }

        /// <summary>
        /// Static, so callers can compute a domain ID without an instance, using
        /// DBDomainRegistration's calculation.
        /// </summary>
        public static string CalculateDomainIdHash(string domain, string caId)
        {
            return DBDomainRegistration.CalculateDomainIdHash(domain, caId);
        }

        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = null!;

        [JsonPropertyName("TemplateID")]
        public string TemplateID { get; set; } = null!;

        [JsonPropertyName("DomainID")]
        public string DomainID { get; set; } = null!;

        [JsonPropertyName("Domain")]
        public string Domain { get; set; } = null!;

        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; } = null!;

        /// <summary>
        /// Serialized as "Owners", not under the property name.
        /// </summary>
        [JsonPropertyName("Owners")]
        public List<AADObjectModel> DomainOwners { get; set; } = [];

        [JsonPropertyName("Requesters")]
        public List<AADObjectModel> Requesters { get; set; } = [];

        [JsonPropertyName("RequestersOnly")]
        public List<AADObjectModel> RequestersOnly { get; set; } = [];

        [JsonPropertyName("IsOwner")]
        public bool IsOwner { get; set; }

        [JsonPropertyName("IsSubOwner")]
        public bool IsSubOwner { get; set; }

        [JsonPropertyName("IsRequester")]
        public bool IsRequester { get; set; }

        [JsonPropertyName("NotificationEmails")]
        public List<string> NotificationEmails { get; set; } = [];

        /// <summary>
        /// Defaults to true, so a model built without a source registration or request has this
        /// notification on; so does one deserialized from JSON that omits the field.
        /// </summary>
        [JsonPropertyName("NotifyDomainModifications")]
        public bool NotifyDomainModifications { get; set; } = true;

        [JsonPropertyName("NotifyCertExpiringSoon")]
        public bool NotifyCertExpiringSoon { get; set; } = true;

        [JsonPropertyName("NotifyCertRenewalInAkv")]
        public bool NotifyCertRenewalInAkv { get; set; } = true;

        [JsonPropertyName("SendToNotificationEmailsOnly")]
        public bool SendToNotificationEmailsOnly { get; set; }

        /// <summary>
        /// Only the new-registration constructor sets this; every other path reports DefaultOn.
        /// </summary>
        [JsonPropertyName("CAEmailPreference")]
        public CAEmailPreferenceEnum CAEmailPreference { get; set; } = CAEmailPreferenceEnum.DefaultOn;

        [JsonPropertyName("DnsChallengeCredentials")]
        public DnsChallengeCredentials? DnsChallengeCredentials { get; set; }
    }
}
