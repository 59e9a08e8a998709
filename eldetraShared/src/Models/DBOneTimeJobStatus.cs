/*
 * Keeps one integer per tenant that records the last version number at which the domain ID job
 * ran.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBOneTimeJobStatus
{
    [Key]
    [JsonPropertyName("TenantId")]
    [MaxLength(100)]
    public string TenantId { get; set; } = string.Empty;
    [JsonPropertyName("LastVersionRanDomainIdFix")]
    public int LastVersionRanDomainIdFix { get; set; }
}
