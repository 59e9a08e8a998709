/*
 * Mirrors publicly validated domains for a CA and converts them to and from response objects.
 * DBPublicAllowedDomains is the stored form and can be built from either response type, taking
 * tenant and CA from the CA model. PublicDomainResponseInfo adds the IsRegistered and
 * NewRegistration flags for callers. A round trip through both types keeps the shared validation
 * fields and drops the two extra flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBPublicAllowedDomains
{
    [Key]
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("DomainID")]
    public string DomainID { get; set; } = string.Empty;
    [JsonPropertyName("DomainName")]
    public string DomainName { get; set; } = string.Empty;
    [JsonPropertyName("Validated")]
    public bool Validated { get; set; }
    [JsonPropertyName("ValidationMethod")]
    public string ValidationMethod { get; set; } = string.Empty;
    [JsonPropertyName("ValidationLevel")]
    public string ValidationLevel { get; set; } = string.Empty;
    /// <summary>
    /// Null when the response gives no validation expiry.
    /// </summary>
    [JsonPropertyName("ValidationDateExpiry")]
    public DateTime? ValidationDateExpiry { get; set; }
    [JsonPropertyName("AllowWildCards")]
    public bool AllowWildCards { get; set; }
    [JsonPropertyName("AllowACME")]
    public bool AllowACME { get; set; }

    public DBPublicAllowedDomains() { }

    /// <summary>
    /// Copies every shared validation field one to one from the response; DomainID and DomainName
    /// default to empty strings only on the parameterless path.
    /// </summary>
    public DBPublicAllowedDomains(DBCAModel ca, PublicDomainResponse publicDomainResponse)
    {
        TenantID = ca.TenantID;
        CAID = ca.CAID;
        DomainID = publicDomainResponse.DomainID;
        DomainName = publicDomainResponse.DomainName;
        Validated = publicDomainResponse.Validated;
        ValidationMethod = publicDomainResponse.ValidationMethod;
        ValidationLevel = publicDomainResponse.ValidationLevel;
        ValidationDateExpiry = publicDomainResponse.ValidationDateExpiry;
        AllowWildCards = publicDomainResponse.AllowWildCards;
        AllowACME = publicDomainResponse.AllowACME;
    }

    /// <summary>
    /// Tenant and CA come from publicCA, so any TenantID or CAID already on externalDomain is
    /// ignored, as are its IsRegistered and NewRegistration flags.
    /// </summary>
    public DBPublicAllowedDomains(DBCAModel publicCA, PublicDomainResponseInfo externalDomain)
    {
        TenantID = publicCA.TenantID;
        CAID = publicCA.CAID;
        DomainID = externalDomain.DomainID;
        DomainName = externalDomain.DomainName;
        Validated = externalDomain.Validated;
        ValidationMethod = externalDomain.ValidationMethod;
        ValidationLevel = externalDomain.ValidationLevel;
        ValidationDateExpiry = externalDomain.ValidationDateExpiry;
        AllowWildCards = externalDomain.AllowWildCards;
        AllowACME = externalDomain.AllowACME;
    }
}

public class PublicDomainResponseInfo
{
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("DomainID")]
    public string DomainID { get; set; } = string.Empty;
    [JsonPropertyName("DomainName")]
    public string DomainName { get; set; } = string.Empty;
    [JsonPropertyName("Validated")]
    public bool Validated { get; set; }
    [JsonPropertyName("ValidationMethod")]
    public string ValidationMethod { get; set; } = string.Empty;
    [JsonPropertyName("ValidationLevel")]
    public string ValidationLevel { get; set; } = string.Empty;
    [JsonPropertyName("ValidationDateExpiry")]
    public DateTime? ValidationDateExpiry { get; set; }
    [JsonPropertyName("AllowWildCards")]
    public bool AllowWildCards { get; set; }
    [JsonPropertyName("IsRegistered")]
    public bool IsRegistered { get; set; }
    /// <summary>
    /// No constructor here sets NewRegistration, so it stays false unless assigned afterwards.
    /// </summary>
    [JsonPropertyName("NewRegistration")]
    public bool NewRegistration { get; set; }
    [JsonPropertyName("AllowACME")]
    public bool AllowACME { get; set; }

    public PublicDomainResponseInfo() { }

    /// <summary>
    /// isUsed becomes IsRegistered, and the other fields copy straight from the stored row.
    /// </summary>
    public PublicDomainResponseInfo(DBPublicAllowedDomains dbDomain, bool isUsed)
    {
        TenantID = dbDomain.TenantID;
        CAID = dbDomain.CAID;
        DomainID = dbDomain.DomainID;
        DomainName = dbDomain.DomainName;
        Validated = dbDomain.Validated;
        ValidationMethod = dbDomain.ValidationMethod;
        ValidationLevel = dbDomain.ValidationLevel;
        ValidationDateExpiry = dbDomain.ValidationDateExpiry;
        AllowWildCards = dbDomain.AllowWildCards;
        AllowACME = dbDomain.AllowACME;
        IsRegistered = isUsed;
    }

    /// <summary>
    /// Tenant and CA are taken from the arguments rather than from the response. For example,
    /// isUsed false gives IsRegistered false, and NewRegistration is false either way.
    /// </summary>
    public PublicDomainResponseInfo(PublicDomainResponse dbDomain, bool isUsed, string tenantID, string caID)
    {
        TenantID = tenantID;
        CAID = caID;
        DomainID = dbDomain.DomainID;
        DomainName = dbDomain.DomainName;
        Validated = dbDomain.Validated;
        ValidationMethod = dbDomain.ValidationMethod;
        ValidationLevel = dbDomain.ValidationLevel;
        ValidationDateExpiry = dbDomain.ValidationDateExpiry;
        AllowWildCards = dbDomain.AllowWildCards;
        AllowACME = dbDomain.AllowACME;
        IsRegistered = isUsed;
    }
}
