/*
 * Holds an ACME nonce issued for a tenant's CA, together with the moment after which it expires.
 */
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBHostedACMENonce
{
    public DBHostedACMENonce() { }
    /// <summary>
    /// ExpiryDate has no default, so the parameterless form leaves it at DateTimeOffset.MinValue.
    /// </summary>
    public DBHostedACMENonce(string tenantID, string caid, string nonce, DateTimeOffset expiryDate)
    {
        TenantID = tenantID;
        CAID = caid;
        Nonce = nonce;
        ExpiryDate = expiryDate;
    }

    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("Nonce")]
    public string Nonce { get; set; }
    [JsonPropertyName("ExpiryDate")]
    public DateTimeOffset ExpiryDate { get; set; }
}
