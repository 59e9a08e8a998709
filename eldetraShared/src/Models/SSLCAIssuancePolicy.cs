/*
 * Holds two JSON-serialized models for certificate authorities. SSLCAIssuancePolicy describes
 * which extended key usages (EKUs), wildcard domains and subject alternative name types a CA
 * template permits. It is built either with defaults or from a DBCATemplates row, where GetDbEKUs
 * merges known EKUs chosen by OID with custom EKUs read from JSON. SubCADetailsModel reshapes
 * either a local worker CA or an external CA into one form, and IsExternalCA, CALocation and
 * Status tell the two sources apart.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    public class SSLCAIssuancePolicy
    {
        [JsonPropertyName("EKUs")]
        public List<EKUModel> EKUs { get; set; } = [.. ELDETRAConstants.AVAILABLEEKUS];

        [JsonPropertyName("AllowWildCardDomains")]
        public bool AllowWildCardDomains { get; set; } = false;

        [JsonPropertyName("EmptyEKUs")]
        public bool EmptyEKUs { get; set; }

        [JsonPropertyName("SubjectAltNameTypes")]
        public List<APIResultModel> SubjectAltNameTypes { get; set; } = [.. ELDETRAConstants.AllowedSSLSans.Select(static type => new APIResultModel()
        {
            Success = "DNS" == type || "IP Address" == type,
            Message = type
        })];

        public SSLCAIssuancePolicy() { }

        public SSLCAIssuancePolicy(DBCATemplates template)
        {
            // This is computed from the raw template because GetDbEKUs replaces an empty selection
            // with defaults, so afterwards EKUs alone cannot show that nothing was stored.
            EmptyEKUs = string.IsNullOrWhiteSpace(template.EKUs) && string.IsNullOrWhiteSpace(template.ExtraEKUs);
            EKUs = GetDbEKUs(template);
            AllowWildCardDomains = template.AllowWildCardDomains;
            SubjectAltNameTypes = ELDETRAConstants.ConvertDbSubjectAltToAPIResult(template.AllowedSubjectAltTypes);
        }

        public static List<EKUModel> GetDbEKUs(DBCATemplates template)
        {
            //Set EKU
            var ekus = new List<EKUModel>();
            var templateEKUs = new List<string>();

            if (!string.IsNullOrEmpty(template.EKUs))
            {
                // The stored OIDs are comma-separated and are matched against the known list by
                // exact Oid string, so an OID not in AVAILABLEEKUS is dropped.
                templateEKUs.AddRange(template.EKUs.Split(','));
            }
            if (templateEKUs.Count > 0)
            {
                ekus.AddRange(ELDETRAConstants.AVAILABLEEKUS.Where(x => templateEKUs.Contains(x.Oid)));
            }
            if (!string.IsNullOrWhiteSpace(template.ExtraEKUs))
            {
                // ExtraEKUs holds a JSON array of EKUModel objects, and text that is not valid
                // JSON makes Deserialize throw.
                var customEKUs = System.Text.Json.JsonSerializer.Deserialize<List<EKUModel>>(template.ExtraEKUs);
                if (customEKUs?.Count > 0)
                {
                    ekus.AddRange(customEKUs);
                }
            }
            // A selection made up only of the Any EKU expands to the full list. For example, a
            // template storing just the Any OID yields every available EKU, while an empty
            // selection falls to the defaults below.
            if (ekus.Count > 0 && ekus.TrueForAll(static x => x.Oid.Equals(ELDETRAConstants.AnyEKU.Oid)))
            {
                ekus = [.. ELDETRAConstants.AVAILABLEEKUS];
            }
            else if (ekus.Count == 0)
            {
                // Assign the default EKUs (all except Any and KDC).
                ekus = [.. ELDETRAConstants.AVAILABLEEKUS.Where(static i => !(i.Oid.Equals(ELDETRAConstants.AnyEKU.Oid) || i.Oid.Equals(ELDETRAConstants.KDCAuthForDCsEKU.Oid)))];
            }
            // Duplicates are removed by Oid and the first occurrence is kept, so a custom EKU that
            // repeats a known OID gives way to the built-in entry.
            return [.. ekus.DistinctBy(static x => x.Oid)];
        }
    }

    public class SubCADetailsModel
    {
        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("ParentCAID")]
        public string? ParentCAID { get; set; }

        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; } = string.Empty;

        [JsonPropertyName("FriendlyName")]
        public string FriendlyName { get; set; }

        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; } = string.Empty;

        [JsonPropertyName("SubjectName")]
        public string SubjectName { get; set; }

        [JsonPropertyName("ExpiryDate")]
        public DateTime? ExpiryDate { get; set; }

        [JsonPropertyName("CACertificate")]
        public string CACertificate { get; set; }

        [JsonPropertyName("IsRevoked")]
        public bool IsRevoked { get; set; }

        [JsonPropertyName("IsExternalCA")]
        public bool IsExternalCA { get; set; }

        [JsonPropertyName("Status")]
        public string Status { get; set; } = string.Empty;

        public SubCADetailsModel() { }
        /// <summary>
        /// A local CA's common name fills both FriendlyName and SubjectName, and the revoked flag
        /// comes from the caller rather than the record.
        /// </summary>
        public SubCADetailsModel(DBCALocalWorkerModel ca, bool isRevoked = false)
        {
            ParentCAID = ca.ParentCAID;
            FriendlyName = ca.CommonName;
            SubjectName = ca.CommonName;
            ExpiryDate = ca.ExpiryDate;
            CACertificate = ca.CACertificate;
            IsRevoked = isRevoked;
            IsExternalCA = false;
            CAID = ca.CAID;
            WorkerID = ca.WorkerID;
            CALocation = ca.CALocation;
            Status = ca.Status;
        }

        public SubCADetailsModel(DBExternalCAModel ca)
        {
            ParentCAID = ca.ParentCAID;
            FriendlyName = ca.FriendlyName;
            SubjectName = ca.SubjectName;
            ExpiryDate = ca.ExpiryDate;
            CACertificate = ca.CACertificate;
            IsRevoked = ca.IsRevoked;
            // External CAs are keyed by serial number, and their Status is "Revoked" or "External"
            // depending on the record's revoked flag.
            CAID = ca.SerialNumber;
            IsExternalCA = true;
            CALocation = "External";
            Status = IsRevoked ? "Revoked" : "External";
        }
    }
}
