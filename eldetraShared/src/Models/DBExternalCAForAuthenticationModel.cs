/*
 * Stores an external CA certificate accepted for authentication, identified by tenant, CA and
 * subject key identifier, with the certificate kept as a string alongside its expiry and a
 * CRL-check flag.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities.IO.Pem;

namespace eldetra.Shared.Models;

public class DBExternalCAForAuthenticationModel
{
    [JsonPropertyName("SubjectKeyIdentifier")]
    public string SubjectKeyIdentifier { get; set; } = string.Empty;
    [JsonPropertyName("CAID")]
    [StringLength(40)]
    public string CAID { get; set; }
    [JsonPropertyName("TenantID")]
    [StringLength(40)]
    public string TenantID { get; set; }
    /// <summary>
    /// Serialized as CAFriendlyName even though the property is named FriendlyName; the length
    /// limits apply only where data annotations are validated.
    /// </summary>
    [JsonPropertyName("CAFriendlyName")]
    [StringLength(50, ErrorMessage = "Please enter a valid CA friendly name with less than 50 characters")]
    public string FriendlyName { get; set; }
    [JsonPropertyName("CACertificate")]
    public string CACertificate { get; set; } = string.Empty;
    [JsonPropertyName("CheckCRL")]
    public bool CheckCRL { get; set; } = true;
    [JsonPropertyName("ExpiryDate")]
    public DateTimeOffset ExpiryDate { get; set; } = DateTimeOffset.UtcNow;

    public DBExternalCAForAuthenticationModel() { }

    /// <summary>
    /// The DateTime expiry converts implicitly to DateTimeOffset: a Utc-kind value keeps a zero
    /// offset, while a Local or Unspecified value takes the machine's local offset.
    /// </summary>
    public DBExternalCAForAuthenticationModel(ExternalCAForAuthenticationModel externalCAForAuthenticationModel, string subjectKeyIdentifier, string tenantID, string caid, DateTime expiryDate)
    {
        CAID = caid;
        TenantID = tenantID;
        SubjectKeyIdentifier = subjectKeyIdentifier;
        FriendlyName = externalCAForAuthenticationModel.FriendlyName;
        CACertificate = externalCAForAuthenticationModel.CACertificate;
        CheckCRL = externalCAForAuthenticationModel.CheckCRL;
        ExpiryDate = expiryDate;
    }
}
