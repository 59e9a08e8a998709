namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// An ARM scope (a subscription or a resource group). Two models are equal when their scopes
    /// are equal, ignoring case as ARM does for resource ids.
    /// </summary>
    public class ScopeInfoModel
    {
        public ScopeInfoModel(string scope)
        {
            Scope = scope;
        }

        public ScopeInfoModel(SubscriptionValue subscription)
            : this(subscription.Id)
        {
        }

        public string Scope { get; set; } = string.Empty;

        public override bool Equals(object? obj)
        {
            return obj is ScopeInfoModel other && string.Equals(Scope, other.Scope, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return Scope == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Scope);
        }
    }
}
