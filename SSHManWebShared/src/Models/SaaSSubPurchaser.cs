namespace SSHManWeb.Shared.Models;

/// <summary>The purchaser of a SaaS subscription, as the Azure Marketplace fulfillment API returns it.</summary>
public class SaaSSubPurchaser
{
    public string tenantId { get; set; } = string.Empty;
    public string objectId { get; set; } = string.Empty;
    public string emailId { get; set; } = string.Empty;
}
