/*
 * Carries a billing request together with subscription admin details and two client identifiers in
 * one JSON payload; both nested objects start as empty instances rather than null.
 */
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class SubscriptionAdminAndBillingModel
{
    [JsonPropertyName("BillingInfo")]
    public StripeBillingRequest BillingInfo { get; set; } = new StripeBillingRequest();

    [JsonPropertyName("SubInfo")]
    public SubscriptionAdminInfoModel SubInfo { get; set; } = new SubscriptionAdminInfoModel();

    [JsonPropertyName("GaClientId")] 
    public string? GaClientId { get; set; }

    [JsonPropertyName("GaSessionId")]
    public string? GaSessionId { get; set; }
}
