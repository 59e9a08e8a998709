/*
 * Holds one CA's details queued for renewal, serialised to JSON under names identical to the C#
 * properties. The copy constructor lifts each field from a DBCALocalWorkerModel, so a worker
 * record becomes a pending-renew record in one step. The parameterless constructor serves
 * deserialisation and manual filling.
 */
using SSHManWeb.Shared.Models;
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCAPendingRenewModel
    {
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }

        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }

        /// <summary>
        /// Starts as a fresh GUID string, so a record built with the parameterless constructor
        /// still has a worker identity; the copy constructor replaces it.
        /// </summary>
        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; } = Guid.NewGuid().ToString();

        [JsonPropertyName("SubID")]
        public string? SubID { get; set; }

        [JsonPropertyName("CALocation")]
        public string? CALocation { get; set; }

        [JsonPropertyName("CAKeyType")]
        public string? CAKeyType { get; set; }

        [JsonPropertyName("CAHashing")]
        public string? CAHashing { get; set; }

        [JsonPropertyName("Organization")]
        public string? Organization { get; set; }

        [JsonPropertyName("OrganizationUnit")]
        public string? OrganizationUnit { get; set; }

        [JsonPropertyName("CommonName")]
        public string? CommonName { get; set; }

        [JsonPropertyName("CountryCode")]
        public string? CountryCode { get; set; }

        [JsonPropertyName("AKVTenantID")]
        public string? AKVTenantID { get; set; }

        [JsonPropertyName("KeyLocation")]
        public string? KeyLocation { get; set; }

        [JsonPropertyName("PublicKey")]
        public string? PublicKey { get; set; }

        [JsonPropertyName("Status")]
        public string? Status { get; set; }

        [JsonPropertyName("CloudProvider")]
        public string? CloudProvider { get; set; }

        /// <summary>
        /// Nullable, so a record deserialised without an expiry carries null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonPropertyName("ExpiryDate")]
        public DateTime? ExpiryDate { get; set; }

        [JsonPropertyName("CRLRealLocation")]
        public string? CRLRealLocation { get; set; }

        [JsonPropertyName("CertRealLocation")]
        public string? CertRealLocation { get; set; }

        [JsonPropertyName("CertFriendlyURL")]
        public string? CertFriendlyURL { get; set; }

        [JsonPropertyName("CRLFriendlyURL")]
        public string? CRLFriendlyURL { get; set; }

        [JsonPropertyName("OCSPEnabled")]
        public bool OCSPEnabled { get; set; }

        /// <summary>
        /// Defaults to an empty string rather than null, unlike the other strings here; the copy
        /// constructor overwrites it with whatever the worker record holds.
        /// </summary>
        [JsonPropertyName("SubjectAltNames")]
        public string SubjectAltNames { get; set; } = string.Empty;

        public DBCAPendingRenewModel()
        {
        }

        /// <summary>
        /// Copies the worker's fields one to one with no checks, so null or empty values in the
        /// worker record carry straight over.
        /// </summary>
        public DBCAPendingRenewModel(DBCALocalWorkerModel dBCA)
        {
            // Copy from CALocalWorker the active keys and remove what we don't need to renew
            TenantID = dBCA.TenantID;
            CAID = dBCA.CAID;
            // Overwrites the GUID set by the initializer, so the pending record and the worker it
            // came from share one WorkerID.
            WorkerID = dBCA.WorkerID;
            SubID = dBCA.SubID;
            CALocation = dBCA.CALocation;
            CAKeyType = dBCA.CAKeyType;
            CAHashing = dBCA.CAHashing;
            Organization = dBCA.Organization;
            OrganizationUnit = dBCA.OrganizationUnit;
            CommonName = dBCA.CommonName;
            CountryCode = dBCA.CountryCode;
            AKVTenantID = dBCA.AKVTenantID;
            KeyLocation = dBCA.KeyLocation;
            PublicKey = dBCA.PublicKey;
            Status = dBCA.Status;
            CloudProvider = dBCA.CloudProvider;
            ExpiryDate = dBCA.ExpiryDate;
            CRLRealLocation = dBCA.CRLRealLocation;
            CertRealLocation = dBCA.CertRealLocation;
            CertFriendlyURL = dBCA.CertFriendlyURL;
            CRLFriendlyURL = dBCA.CRLFriendlyURL;
            OCSPEnabled = dBCA.OCSPEnabled;
            SubjectAltNames = dBCA.SubjectAltNames;
        }
    }
}
