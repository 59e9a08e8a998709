/*
 * Stores a CA's MDM provider connection: provider name and URL plus client id and secret, tied to
 * tenant, CA and subscription. The constructors either start from a provider name, combine a CA
 * with submitted connection details, or copy another record.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBMDMConnection
{
    public DBMDMConnection() { }
    public DBMDMConnection(string provider) { Provider = provider; }
    public DBMDMConnection(DBCAModel caModel, MDMConnectionDetails connection)
    {
        TenantID = caModel.TenantID;
        CAID = caModel.CAID;
        SubscriptionID = caModel.SubID;
        Provider = connection.Provider;
        ProviderURL = connection.ProviderURL;
        ClientID = connection.ClientID;
        ClientSecret = connection.ClientSecret;
    }

    /// <summary>
    /// The copy omits LastNotifiedFailedConnection, so every copy starts back at
    /// DateTimeOffset.MinValue.
    /// </summary>
    public DBMDMConnection(DBMDMConnection other)
    {
        TenantID = other.TenantID;
        Provider = other.Provider;
        ProviderURL = other.ProviderURL;
        ClientID = other.ClientID;
        ClientSecret = other.ClientSecret;
        CAID = other.CAID;
        SubscriptionID = other.SubscriptionID;
    }

    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("SubscriptionID")]
    public string SubscriptionID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    /// <summary>
    /// Only the parameterless constructor keeps this default, because the other constructors assign
    /// Provider.
    /// </summary>
    [JsonPropertyName("Provider")]
    public string Provider { get; set; } = "Jamf Pro";
    [JsonPropertyName("ProviderURL")]
    public string ProviderURL { get; set; }
    [JsonPropertyName("ClientID")]
    public string ClientID { get; set; }
    [JsonPropertyName("ClientSecret")]
    public string ClientSecret { get; set; }
    [JsonPropertyName("LastNotifiedFailedConnection")]
    public DateTimeOffset LastNotifiedFailedConnection { get; set; } = DateTimeOffset.MinValue;
}
