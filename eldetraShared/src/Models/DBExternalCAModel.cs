/*
 * Describes a CA certificate held externally beneath a parent CA and worker, with its serial,
 * subject, expiry and revocation flag; every property is a plain serialized field.
 */
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBExternalCAModel
{
    public DBExternalCAModel()
    {
    }

    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("ParentCAID")]
    public string ParentCAID { get; set; }
    [JsonPropertyName("ParentWorkerID")]
    public string ParentWorkerID { get; set; }
    [JsonPropertyName("SerialNumber")]
    public string SerialNumber { get; set; }
    [JsonPropertyName("FriendlyName")]
    public string FriendlyName { get; set; }
    [JsonPropertyName("SubjectName")]
    public string SubjectName { get; set; }
    [JsonPropertyName("ExpiryDate")]
    public DateTime ExpiryDate { get; set; }
    [JsonPropertyName("CACertificate")]
    public string CACertificate { get; set; }
    /// <summary>
    /// Defaults to false, so a newly built record is not revoked until this is set.
    /// </summary>
    [JsonPropertyName("IsRevoked")]
    public bool IsRevoked { get; set; }
}
