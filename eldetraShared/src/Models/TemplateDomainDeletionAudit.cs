using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>
/// Audit record of a domain removed from a template's registrations. The JsonConstructor attribute
/// makes the deserializer use the empty constructor.
/// </summary>
public class TemplateDomainDeletionAudit
{
    [JsonConstructor]
    public TemplateDomainDeletionAudit()
    {
    }

    /// <summary>
    /// Copies only identifiers and name from the deleted registration.
    /// </summary>
    public TemplateDomainDeletionAudit(DBDomainRegistration deletedDomain)
    {
        TemplateID = deletedDomain.TemplateID;
        DomainID = deletedDomain.DomainID;
        Domain = deletedDomain.Domain;
    }

    /// <summary>
    /// The Domain removed from the domain registrations.
    /// </summary>
    [JsonPropertyName("Domain")]
    public string? Domain { get; set; }

    /// <summary>
    /// The Template ID this domain was deleted from
    /// </summary>
    [JsonPropertyName("TemplateID")]
    public string? TemplateID { get; set; }

    /// <summary>
    /// The domain ID that was deleted.
    /// </summary>
    [JsonPropertyName("DomainID")]
    public string? DomainID { get; set; }
}
