namespace SSHManWeb.Shared.Models;

/// <summary>The DNS service that holds the zone in which DNS-01 challenge records are written.</summary>
public enum DnsProviderType
{
    AzureDNS,
    Cloudflare,
    Route53
}
