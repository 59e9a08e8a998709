namespace SSHManWeb.Shared.Models;

/// <summary>
/// A SaaS subscription as the Azure Marketplace fulfillment API returns it; the property names are
/// those of its JSON.
/// </summary>
public class SaaSSubSubscription
{
    public string id { get; set; } = string.Empty;
    public string name { get; set; } = string.Empty;
    public string planId { get; set; } = string.Empty;
    public string saasSubscriptionStatus { get; set; } = string.Empty;
    public SaaSSubPurchaser purchaser { get; set; } = new();
}
