/*
 * Pairs a CRL string with the tenant ID it belongs to for JSON transfer; the parameterless
 * constructor leaves both null.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class FixCRLClass
    {
        public FixCRLClass()
        {
        }

        public FixCRLClass(string crl, string tenantID)
        {
            CRL = crl;
            TenantID = tenantID;
        }

        [JsonPropertyName("CRL")]
        public string CRL { get; set; }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }
    }
}
