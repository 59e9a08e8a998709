/*
 * Holds a user's email opt-out for one domain and notification type. The display model adds a
 * readable domain name to a stored opt-out row, and the request model carries just the domain ID
 * and type sent by a client.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class EmailOptOutDisplayModel
{
    public EmailOptOutDisplayModel() { }

    /// <summary>
    /// The domain name comes from the caller, not from the row.
    /// </summary>
    public EmailOptOutDisplayModel(DBUserEmailOptOut row, string domainName)
    {
        DomainID = row.DomainID;
        DomainName = domainName;
        NotificationType = row.NotificationType;
    }

    [JsonPropertyName("DomainID")]
    public string DomainID { get; set; } = string.Empty;

    [JsonPropertyName("DomainName")]
    public string DomainName { get; set; } = string.Empty;

    [JsonPropertyName("NotificationType")]
    public NotificationTypeEnum NotificationType { get; set; }
}

public class EmailOptOutRequestModel
{
    [JsonPropertyName("DomainID")]
    public string DomainID { get; set; } = string.Empty;

    [JsonPropertyName("NotificationType")]
    public NotificationTypeEnum NotificationType { get; set; }
}
