/*
 * Captures a domain registration change request. Each constructor takes tenant, CA and template
 * from the template and the requester from the claims, and stores the domain details as JSON
 * snapshots. The four-argument form records only the proposed state, while the five-argument form
 * records both the stored and the proposed state. Approval fields stay at their defaults until
 * set.
 */
using SSHManWeb.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBDomainRegistrationReqModel
{
    [Key]
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; }
    [JsonPropertyName("Domain")]
    public string Domain { get; set; }
    [JsonPropertyName("DateRequested")]
    public DateTime DateRequested { get; set; } = DateTime.UtcNow;
    [JsonPropertyName("RequesterID")]
    public string RequesterID { get; set; }
    [JsonPropertyName("OriginalRegistration")]
    public string OriginalRegistration { get; set; } = string.Empty;
    [JsonPropertyName("NewRegistration")]
    public string NewRegistration { get; set; } = string.Empty;
    [JsonPropertyName("Action")]
    public string Action { get; set; } = string.Empty;
    [JsonPropertyName("RequesterUPN")]
    public string RequesterUPN { get; set; } = string.Empty;
    [JsonPropertyName("Approver")]
    public string Approver { get; set; } = string.Empty;
    /// <summary>
    /// DateApproved starts null, Approved false and Approver empty, while DateRequested defaults to
    /// the UTC time the object is built.
    /// </summary>
    [JsonPropertyName("DateApproved")]
    public DateTime? DateApproved { get; set; }
    [JsonPropertyName("Approved")]
    public bool Approved { get; set; }
    [JsonPropertyName("CAFriendlyName")]
    public string CAFriendlyName { get; set; } = string.Empty;

    public DBDomainRegistrationReqModel() { }

    public DBDomainRegistrationReqModel(DBCATemplates template, DomainInformationModel domainDetails, UserInfoFromClaimsModel userInfo, string action)
    {
        TenantID = template.TenantID;
        CAID = template.CAID;
        TemplateID = template.TemplateID;
        Domain = domainDetails.Domain;
        OriginalRegistration = "";
        // OriginalRegistration stays an empty string in this form, since only the proposed details
        // are given.
        NewRegistration = JsonSerializer.Serialize(domainDetails);
        Action = action;
        RequesterID = userInfo.UserGuid;
        RequesterUPN = userInfo.UserName;
        CAFriendlyName = domainDetails.CAFriendlyName;
    }

    public DBDomainRegistrationReqModel(DBCATemplates template, DomainInformationModel dbDomainDetails, DomainInformationModel domainDetails, UserInfoFromClaimsModel userInfo, string action)
    {
        TenantID = template.TenantID;
        CAID = template.CAID;
        TemplateID = template.TemplateID;
        // Domain and CAFriendlyName come from the stored details, not the proposed ones, so a
        // request that changes either is still filed under the existing values.
        Domain = dbDomainDetails.Domain;
        OriginalRegistration = "";
        NewRegistration = JsonSerializer.Serialize(domainDetails);
        // This overwrites the empty string assigned two lines above with the stored state's JSON.
        OriginalRegistration = JsonSerializer.Serialize(dbDomainDetails);
        Action = action;
        RequesterID = userInfo.UserGuid;
        RequesterUPN = userInfo.UserName;
        CAFriendlyName = dbDomainDetails.CAFriendlyName;
    }
}
