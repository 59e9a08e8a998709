/*
 * Holds a domain's DNS provider, zone and credentials under fixed JSON keys, built either by the
 * deserializer through the empty constructor or in code through the full one.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models;

/// <summary>Credentials with which DNS-01 challenge records are written for a domain.</summary>
public class DnsChallengeCredentials
{
    [JsonPropertyName("Provider")]
    public DnsProviderType Provider { get; set; }
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; } = string.Empty;
    [JsonPropertyName("ZoneId")]
    public string ZoneId { get; set; } = string.Empty;
    /// <summary>
    /// Nullable yet defaulting to empty, so JSON without this key leaves it empty, while the full
    /// constructor or an explicit JSON null sets it to null.
    /// </summary>
    [JsonPropertyName("Secret")]
    public string? Secret { get; set; } = string.Empty;
    [JsonPropertyName("Domain")]
    public string Domain { get; set; } = string.Empty;
    [JsonPropertyName("CnameDelegationId")]
    public string? CnameDelegationId { get; set; } = string.Empty;
    [JsonPropertyName("DelegationRecordZone")]
    public string? DelegationRecordZone { get; set; } = string.Empty;
    [JsonPropertyName("AllowSubdomainCredentialReuse")]
    public bool AllowSubdomainCredentialReuse { get; set; }

    public DnsChallengeCredentials()
    {
    }

    /// <summary>
    /// Sets every property, replacing the empty-string defaults, and can store null in each of the
    /// three nullable strings.
    /// </summary>
    public DnsChallengeCredentials(DnsProviderType provider, string tenantID, string zoneId, string? secret, string domain,
        string? cnameDelegationId, string? delegationRecordZone, bool allowSubdomainCredentialReuse)
    {
        Provider = provider;
        TenantID = tenantID;
        ZoneId = zoneId;
        Secret = secret;
        Domain = domain;
        CnameDelegationId = cnameDelegationId;
        DelegationRecordZone = delegationRecordZone;
        AllowSubdomainCredentialReuse = allowSubdomainCredentialReuse;
    }
}
