/*
 * Records one integration set up on a CA: its type and endpoint, who asked for it, and whether IoT
 * devices are to be revoked. The filling constructor copies the tenant and CA IDs from the CA
 * record. It leaves WorkersAdded, CertNames and CertTags as empty strings and
 * IntegrationEndpointParent as null, for other code to set.
 */
using SSHManWeb.Shared.Models;
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCAIntegrationModel
    {
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }
        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }
        [JsonPropertyName("IntegrationType")]
        public string? IntegrationType { get; set; }
        [JsonPropertyName("WorkersAdded")]
        public string WorkersAdded { get; set; } = string.Empty;
        [JsonPropertyName("CertNames")]
        public string CertNames { get; set; } = string.Empty;
        [JsonPropertyName("CertTags")]
        public string CertTags { get; set; } = string.Empty;
        [JsonPropertyName("CreateDate")]
        public DateTime CreateDate { get; set; } = DateTime.UtcNow;
        [JsonPropertyName("Requester")]
        public string Requester { get; set; } = string.Empty;
        [JsonPropertyName("IntegrationEndpoint")]
        public string? IntegrationEndpoint { get; set; }
        [JsonPropertyName("IntegrationEndpointParent")]
        public string? IntegrationEndpointParent { get; set; }
        [JsonPropertyName("RevokeIoTDevices")]
        public bool RevokeIoTDevices { get; set; }

        public DBCAIntegrationModel()
        {
        }

        public DBCAIntegrationModel(DBCAModel mainCA, string integrationType, string integrationEndpoint, string requester, bool revokeIoTDevice)
        {
            // Only the tenant and CA IDs are taken from the CA record; its SubID is not kept,
            // because this model has no subscription field.
            this.TenantID = mainCA.TenantID;
            this.CAID = mainCA.CAID;
            this.IntegrationType = integrationType;
            this.IntegrationEndpoint = integrationEndpoint;
            this.Requester = requester;
            this.RevokeIoTDevices = revokeIoTDevice;
        }
    }
}
