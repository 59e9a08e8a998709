namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list of subscriptions or resource groups.
    /// </summary>
    public class ARMSubscriptionResultModel : ARMListPage<SubscriptionValue>
    {
    }
}
