/*
 * Links a directory object to a registered domain as an access-control entry. It copies the
 * registration's tenant, CA, template, domain and DomainID so that each entry carries the full
 * registration key.
 */
using SSHManWeb.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using static SSHManWeb.Shared.Models.SSHendpointModel;

namespace eldetra.Shared.Models;

public class DBDomainsACLs
{
    [Key]
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("ObjectId")]
    public string ObjectId { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; }
    [JsonPropertyName("Domain")]
    public string Domain { get; set; }
    [JsonPropertyName("ACLTYPE")]
    public string ACLTYPE { get; set; }
    [JsonPropertyName("FriendlyName")]
    public string FriendlyName { get; set; }
    [JsonPropertyName("ObjectType")]
    public string ObjectType { get; set; }
    [JsonPropertyName("DomainID")]
    public string? DomainID { get; set; }

    public DBDomainsACLs() { }

    /// <summary>
    /// ACLTYPE is passed in as a free string, while the object's id, type and friendly name come
    /// from the directory object.
    /// </summary>
    public DBDomainsACLs(AADObjectModel acl, DBDomainRegistration dbRegistration, string aclType)
    {
        TenantID = dbRegistration.TenantID;
        ObjectId = acl.ObjectId;
        CAID = dbRegistration.CAID;
        TemplateID = dbRegistration.TemplateID;
        DomainID = dbRegistration.DomainID;
        ACLTYPE = aclType;
        ObjectType = acl.ObjectType;
        FriendlyName = acl.FriendlyName;
        Domain = dbRegistration.Domain;
    }

    /// <summary>
    /// Copies only the registration key, so ObjectId, ACLTYPE, FriendlyName and ObjectType stay
    /// null until the caller sets them.
    /// </summary>
    public DBDomainsACLs(DBDomainRegistration dbDomain)
    {
        TenantID = dbDomain.TenantID;
        CAID = dbDomain.CAID;
        TemplateID = dbDomain.TemplateID;
        DomainID = dbDomain.DomainID;
        Domain = dbDomain.Domain;
    }
}
