/*
 * Reports, for one tenant and CA, whether a static SCEP template exists, alongside the CA's
 * friendly name. It is a flat JSON model with no behaviour beyond its constructors.
 */
using SSHManWeb.Shared.Services;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Data model to describe the models used to support static SCEP
    /// </summary>
    public class MSPStaticScepSupportModel
    {
        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; } = string.Empty;

        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to false, so a payload that omits this field reads as having no static SCEP
        /// template.
        /// </summary>
        [JsonPropertyName("HasStaticScepTemplate")]
        public bool HasStaticScepTemplate { get; set; }

        [JsonConstructor]
        public MSPStaticScepSupportModel()
        {
        }

        public MSPStaticScepSupportModel(string tenantID, string caID, string caFriendlyName, bool hasStaticScepTemplate)
        {
            TenantID = tenantID;
            CAID = caID;
            CAFriendlyName = caFriendlyName;
            HasStaticScepTemplate = hasStaticScepTemplate;
        }
    }
}
