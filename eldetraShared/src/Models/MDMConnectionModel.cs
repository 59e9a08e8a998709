/*
 * Models an MDM provider connection with its whitelisted devices, and an audit record of a change
 * between two connections. The audit constructor first compares the old and new client secrets. It
 * then stores copies of both connections with the secret blanked, so the audit records whether the
 * secret changed but never its value. Only the copy constructor and the two list overloads set
 * WhitelistedDevices.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class MDMConnectionChangeAudit
    {
        public MDMConnectionChangeAudit()
        {
        }

        public MDMConnectionChangeAudit(MDMConnectionDetails? oldConnection, MDMConnectionDetails? newConnection)
        {
            // True only when both connections exist and their secrets differ by ordinal,
            // case-sensitive comparison, with null counted as empty. For example "abc" versus
            // "ABC" gives true, null versus "" gives false, and a missing connection on either
            // side gives false.
            IsClientSecretChanged = oldConnection != null 
                && newConnection != null 
                && !string.Equals(
                    oldConnection.ClientSecret ?? string.Empty, 
                    newConnection.ClientSecret ?? string.Empty, 
                    StringComparison.Ordinal);

            if (oldConnection != null)
            {
                // The object initializer runs after the copy constructor, so the copied secret is
                // overwritten with an empty string while the caller's object keeps its own.
                OldConnection = new MDMConnectionDetails(oldConnection)
                {
                    ClientSecret = string.Empty
                };
            }

            if (newConnection != null)
            {
                NewConnection = new MDMConnectionDetails(newConnection)
                {
                    ClientSecret = string.Empty
                };
            }
        }

        [JsonPropertyName("OldConnection")]
        public MDMConnectionDetails? OldConnection { get; set; }

        [JsonPropertyName("NewConnection")]
        public MDMConnectionDetails? NewConnection { get; set; }

        [JsonPropertyName("IsClientSecretChanged")]
        public bool IsClientSecretChanged { get; set; }
    }

    public class MDMConnectionDetails
    {
        public MDMConnectionDetails()
        {

        }

        public MDMConnectionDetails(string provider)
        {
            Provider = provider;
        }

        public MDMConnectionDetails(MDMConnectionDetails other)
        {
            Provider = other.Provider;
            ProviderURL = other.ProviderURL;
            ClientID = other.ClientID;
            ClientSecret = other.ClientSecret;
            // Builds a new list, so adding or removing devices on the copy leaves the source's
            // list alone; the device objects themselves are shared.
            WhitelistedDevices = new List<WhitelistedDeviceDetails>(other.WhitelistedDevices);
        }

        /// <summary>
        /// WhitelistedDevices stays empty.
        /// </summary>
        public MDMConnectionDetails(DBMDMConnection other)
        {
            Provider = other.Provider;
            ProviderURL = other.ProviderURL;
            ClientID = other.ClientID;
            ClientSecret = other.ClientSecret;
        }

        public MDMConnectionDetails(DBMDMConnection connection, List<WhitelistedDeviceDetails> whitelistedDevices)
        {
            Provider = connection.Provider;
            ProviderURL = connection.ProviderURL;
            ClientID = connection.ClientID;
            ClientSecret = connection.ClientSecret;
            // Keeps the caller's list instance rather than copying it.
            WhitelistedDevices = whitelistedDevices;
        }

        public MDMConnectionDetails(DBMDMConnection connection, List<DBWhitelistedDevice>? whitelistedDevices)
        {
            Provider = connection.Provider;
            ProviderURL = connection.ProviderURL;
            ClientID = connection.ClientID;
            ClientSecret = connection.ClientSecret;

            // A null list leaves the whitelist empty.
            WhitelistedDevices = whitelistedDevices?.Select(x => new WhitelistedDeviceDetails(x)).ToList() ?? [];
        }

        /// <summary>
        /// Defaults to a fixed provider name when none is given or the JSON omits it.
        /// </summary>
        [JsonPropertyName("Provider")]
        public string Provider { get; set; } = "Jamf Pro";

        [JsonPropertyName("ProviderURL")]
        public string ProviderURL { get; set; } = null!;

        [JsonPropertyName("ClientID")]
        public string ClientID { get; set; } = null!;

        [JsonPropertyName("ClientSecret")]
        public string ClientSecret { get; set; } = null!;

        [JsonPropertyName("WhitelistedDevices")]
        public List<WhitelistedDeviceDetails> WhitelistedDevices { get; set; } = [];
    }
}
