/*
 * Describes one worker location of a CA: its subject name parts, key and hashing settings, key and
 * certificate locations, CRL and certificate URLs, parent CA and status. Each constructor builds
 * it from a different source: a new CA request, a secondary location, an ADCS connection, a public
 * CA request, another worker, a retired CA or a CA pending renewal. The request-based constructors
 * give bare subject values their attribute prefix, such as "O=Example" or "CN=Root", so each
 * stored part carries its X.500 label. WorkerID is a fresh GUID unless a copy constructor takes it
 * from its source.
 */
using SSHManWeb.Shared.Models;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCALocalWorkerModel
    {
        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; } = Guid.NewGuid().ToString();
        [JsonPropertyName("TenantID")]
        public string? TenantID { get; set; }
        [JsonPropertyName("CAID")]
        public string? CAID { get; set; }
        [JsonPropertyName("SubID")]
        public string? SubID { get; set; }
        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; }
        [JsonPropertyName("CAKeyType")]
        public string CAKeyType { get; set; }
        [JsonPropertyName("CAHashing")]
        public string CAHashing { get; set; }
        [JsonPropertyName("Organization")]
        public string Organization { get; set; } = string.Empty;
        [JsonPropertyName("OrganizationUnit")]
        public string OrganizationUnit { get; set; } = string.Empty;
        [JsonPropertyName("State")]
        public string State { get; set; } = string.Empty;
        [JsonPropertyName("Locale")]
        public string Locale { get; set; } = string.Empty;
        [JsonPropertyName("CommonName")]
        public string CommonName { get; set; }
        [JsonPropertyName("CountryCode")]
        public string CountryCode { get; set; } = string.Empty;
        [JsonPropertyName("AKVTenantID")]
        public string AKVTenantID { get; set; } = string.Empty;
        [JsonPropertyName("KeyLocation")]
        public string? KeyLocation { get; set; }
        [JsonPropertyName("PublicKey")]
        public string PublicKey { get; set; } = string.Empty;
        [JsonPropertyName("Status")]
        public string? Status { get; set; }
        [JsonPropertyName("CACertificate")]
        public string CACertificate { get; set; } = string.Empty;
        [JsonPropertyName("CloudProvider")]
        public string? CloudProvider { get; set; }
        [JsonPropertyName("ExpiryDate")]
        public DateTime? ExpiryDate { get; set; }
        [JsonPropertyName("CRLRealLocation")]
        public string CRLRealLocation { get; set; } = string.Empty;
        [JsonPropertyName("CertRealLocation")]
        public string CertRealLocation { get; set; } = string.Empty;
        [JsonPropertyName("CertFriendlyURL")]
        public string CertFriendlyURL { get; set; } = string.Empty;
        [JsonPropertyName("CRLFriendlyURL")]
        public string CRLFriendlyURL { get; set; } = string.Empty;
        [JsonPropertyName("ParentCAID")]
        public string ParentCAID { get; set; } = string.Empty;
        [JsonPropertyName("ParentCert")]
        public string ParentCert { get; set; } = string.Empty;
        [JsonPropertyName("LocalParent")]
        public bool LocalParent { get; set; }
        [JsonPropertyName("OCSPEnabled")]
        public bool OCSPEnabled { get; set; }
        [JsonPropertyName("SubjectAltNames")]
        public string SubjectAltNames { get; set; } = string.Empty;

        public DBCALocalWorkerModel()
        {
        }

        //Generate a template worker request for a new CA
        public DBCALocalWorkerModel(DBCAModel caModel, CACreateRequestModel caReq)
        {
            // Builds the worker for a new CA: identifiers come from the stored CA record, while
            // location, subject, key settings, lifetime, CRL URL, OCSP and SANs come from the
            // create request.
            TenantID = caModel.TenantID;
            CAID = caModel.CAID;
            SubID = caModel.SubID;
            CALocation = caReq.CALocation;
            // A part gets its prefix only when it is non-blank and, with spaces removed, does not
            // already start with that prefix in any case. So "Example" becomes "O=Example", "o =
            // Example" is kept as it is, and a blank or null value is stored unchanged.
            if (!string.IsNullOrWhiteSpace(caReq.CAIssuerInformation.Organization) && !caReq.CAIssuerInformation.Organization.Replace(" ", "").StartsWith("O=", StringComparison.InvariantCultureIgnoreCase))
            {
                Organization = "O=" + caReq.CAIssuerInformation.Organization;
            }
            else
            {
                Organization = caReq.CAIssuerInformation.Organization;
            }

            // OU, L and ST follow the same rule as O, so a blank input stays blank instead of
            // becoming a bare prefix such as "OU=".
            if (!string.IsNullOrWhiteSpace(caReq.CAIssuerInformation.OrganizationUnit) && !caReq.CAIssuerInformation.OrganizationUnit.Replace(" ", "").StartsWith("OU=", StringComparison.InvariantCultureIgnoreCase))
            {
                OrganizationUnit = "OU=" + caReq.CAIssuerInformation.OrganizationUnit;
            }
            else
            {
                OrganizationUnit = caReq.CAIssuerInformation.OrganizationUnit;
            }
            if (!string.IsNullOrWhiteSpace(caReq.CAIssuerInformation.Locality) && !caReq.CAIssuerInformation.Locality.Replace(" ", "").StartsWith("L=", StringComparison.InvariantCultureIgnoreCase))
            {
                Locale = "L=" + caReq.CAIssuerInformation.Locality;
            }
            else
            {
                Locale = caReq.CAIssuerInformation.Locality;
            }
            if (!string.IsNullOrWhiteSpace(caReq.CAIssuerInformation.State) && !caReq.CAIssuerInformation.State.Replace(" ", "").StartsWith("ST=", StringComparison.InvariantCultureIgnoreCase))
            {
                State = "ST=" + caReq.CAIssuerInformation.State;
            }
            else
            {
                State = caReq.CAIssuerInformation.State;
            }
            // Unlike the other parts, CommonName has no blank or null check: a null value throws
            // here and an empty one becomes "CN=". Spaces are not stripped before the test, so "CN
            // = Root" takes this branch.
            if (!caReq.CAIssuerInformation.CommonName.StartsWith("CN=", StringComparison.InvariantCultureIgnoreCase))
            {
                // Spaced forms of an existing prefix are removed before the prefix is added, so
                // "cn = Root" becomes "CN=Root". Replace is case-sensitive and works anywhere in
                // the string, so only these six spellings are removed, wherever they occur.
                CommonName = "CN=" + caReq.CAIssuerInformation.CommonName.Replace("CN = ", "").Replace("CN =", "").Replace("CN= ", "").Replace("cn = ", "").Replace("cn =", "").Replace("cn= ", "");
            }
            else
            {
                CommonName = caReq.CAIssuerInformation.CommonName;
            }
            // Formatting of the country code is left to ELDETRAConstants.BuildSubjectCountryCode.
            CountryCode = ELDETRAConstants.BuildSubjectCountryCode(caReq.CAIssuerInformation.CountryCode);
            CAKeyType = caReq.CAKeyType;
            CAHashing = caReq.CAHashing;
            // For example, a CALifeTime of 10 gives an expiry ten years after the moment of
            // construction, in UTC.
            ExpiryDate = DateTime.UtcNow.AddYears(caReq.CALifeTime);
            CRLFriendlyURL = caReq.CRLCustomURL;
            OCSPEnabled = caReq.OCSPEnabled;
            // Subject alternative names are stored as one JSON string rather than as a list, so
            // readers must deserialize this field.
            SubjectAltNames = JsonSerializer.Serialize(caReq.CAIssuerInformation.SubjectAltNames);
        }

        //Generate a template worker request for a CA Secondary Location
        public DBCALocalWorkerModel(DBCAModel caModel, string location, string commonName)
        {
            // Builds a secondary-location worker from just a location and a common name. Identity,
            // key settings and lifetime come from the CA record, and O, OU, L, ST, country and
            // SANs stay empty.
            TenantID = caModel.TenantID;
            CAID = caModel.CAID;
            SubID = caModel.SubID;
            CALocation = location;
            // CN handling matches the create-request constructor, so a null commonName throws
            // here.
            if (!commonName.StartsWith("CN=", StringComparison.InvariantCultureIgnoreCase))
            {
                CommonName = "CN=" + commonName.Replace("CN = ", "").Replace("CN =", "").Replace("CN= ", "").Replace("cn = ", "").Replace("cn =", "").Replace("cn= ", "");
            }
            else
            {
                CommonName = commonName;
            }
            CAKeyType = caModel.CAKeyType;
            CAHashing = caModel.CAHashing;
            // Expiry here uses the lifetime stored on the CA record, not a request value.
            ExpiryDate = DateTime.UtcNow.AddYears(caModel.CALifeTime);
        }

        public DBCALocalWorkerModel(DBCAModel caModel, CACreateRequestModel caReq, SecondaryCALocationsRequestModel secondaryLocation)
        {
            // Mixes two sources. Location, CN, country, locality and state come from the secondary
            // location, while O, OU, key settings, lifetime, CRL URL, OCSP and SANs come from the
            // create request.
            TenantID = caModel.TenantID;
            CAID = caModel.CAID;
            SubID = caModel.SubID;
            CALocation = secondaryLocation.CALocation;
            if (!string.IsNullOrWhiteSpace(caReq.CAIssuerInformation.Organization) && !caReq.CAIssuerInformation.Organization.Replace(" ", "").StartsWith("O=", StringComparison.InvariantCultureIgnoreCase))
            {
                Organization = "O=" + caReq.CAIssuerInformation.Organization;
            }
            else
            {
                Organization = caReq.CAIssuerInformation.Organization;
            }

            if (!string.IsNullOrWhiteSpace(caReq.CAIssuerInformation.OrganizationUnit) && !caReq.CAIssuerInformation.OrganizationUnit.Replace(" ", "").StartsWith("OU=", StringComparison.InvariantCultureIgnoreCase))
            {
                OrganizationUnit = "OU=" + caReq.CAIssuerInformation.OrganizationUnit;
            }
            else
            {
                OrganizationUnit = caReq.CAIssuerInformation.OrganizationUnit;
            }
            // The CN test is inverted here and handles null: a null CAName falls to the else
            // branch, where ?. gives null and the result is just "CN=".
            if (secondaryLocation.CAName != null && secondaryLocation.CAName.StartsWith("CN=", StringComparison.InvariantCultureIgnoreCase))
            {
                CommonName = secondaryLocation.CAName;
            }
            else
            {
                CommonName = "CN=" + secondaryLocation.CAName?.Replace("CN = ", "").Replace("CN =", "").Replace("CN= ", "").Replace("cn = ", "").Replace("cn =", "").Replace("cn= ", "");
            }

            CountryCode = ELDETRAConstants.BuildSubjectCountryCode(secondaryLocation.CountryCode);
            if (!string.IsNullOrWhiteSpace(secondaryLocation.Locality) && !secondaryLocation.Locality.Replace(" ", "").StartsWith("L=", StringComparison.InvariantCultureIgnoreCase))
            {
                Locale = "L=" + secondaryLocation.Locality;
            }
            else
            {
                Locale = secondaryLocation.Locality;
            }
            if (!string.IsNullOrWhiteSpace(secondaryLocation.State) && !secondaryLocation.State.Replace(" ", "").StartsWith("ST=", StringComparison.InvariantCultureIgnoreCase))
            {
                State = "ST=" + secondaryLocation.State;
            }
            else
            {
                State = secondaryLocation.State;
            }
            CAKeyType = caReq.CAKeyType;
            CAHashing = caReq.CAHashing;
            ExpiryDate = DateTime.UtcNow.AddYears(caReq.CALifeTime);
            CRLFriendlyURL = caReq.CRLCustomURL;
            OCSPEnabled = caReq.OCSPEnabled;
            SubjectAltNames = JsonSerializer.Serialize(caReq.CAIssuerInformation.SubjectAltNames);
        }

        public DBCALocalWorkerModel(DBCAModel dBCA, ADCSCAReqConnecitonModel adcsReq, DateTime expiryDate, string tenantID, string crl)
        {
            // Worker for an ADCS-backed CA. CALocation holds the ADCS CA name, KeyLocation holds
            // the agent URL, the certificate comes from the connection request, and the status is
            // set straight to Active.
            this.TenantID = dBCA.TenantID;
            this.CAID = dBCA.CAID;
            this.WorkerID = Guid.NewGuid().ToString();
            this.SubID = dBCA.SubID;
            this.CALocation = adcsReq.CAName;
            // The tenantID argument goes into AKVTenantID, separate from the CA's own TenantID
            // copied above.
            this.AKVTenantID = tenantID;
            this.KeyLocation = adcsReq.AgentURL;
            this.Status = "Active";
            this.CACertificate = adcsReq.CACert;
            this.CloudProvider = "ADCS";
            this.ExpiryDate = expiryDate;
            // The crl argument becomes the friendly CRL URL, while CRLRealLocation stays empty.
            this.CRLFriendlyURL = crl;
            this.ParentCert = string.Empty;
            this.LocalParent = false;
            this.OCSPEnabled = false;
        }

        public DBCALocalWorkerModel(DBCAModel dBCA, PublicCARequest caReq, string tenantID, string keyLocation)
        {
            // Worker for a public CA. The provider name is written into CALocation, CACertificate
            // and CloudProvider, the provider user name into PublicKey, and the profile ID into
            // CAKeyType, so these fields hold different kinds of values than for private CAs.
            this.TenantID = dBCA.TenantID;
            this.CAID = dBCA.CAID;
            this.WorkerID = Guid.NewGuid().ToString();
            this.SubID = dBCA.SubID;
            this.CALocation = caReq.CAProvider;
            this.PublicKey = caReq.CAProviderUserName;
            this.AKVTenantID = tenantID;
            this.KeyLocation = keyLocation;
            this.Status = "Active";
            this.CACertificate = caReq.CAProvider;
            this.CloudProvider = caReq.CAProvider;
            this.ParentCert = string.Empty;
            this.LocalParent = false;
            this.CAKeyType = caReq.CAProfileID;
            this.OCSPEnabled = false;
        }

        public DBCALocalWorkerModel(DBCALocalWorkerModel dBCA)
        {
            // Copies every field, WorkerID included, so the copy stands for the same worker; only
            // CountryCode is passed through BuildSubjectCountryCode again.
            this.TenantID = dBCA.TenantID;
            this.CAID = dBCA.CAID;
            this.WorkerID = dBCA.WorkerID;
            this.SubID = dBCA.SubID;
            this.CALocation = dBCA.CALocation;
            this.CAKeyType = dBCA.CAKeyType;
            this.CAHashing = dBCA.CAHashing;
            this.Organization = dBCA.Organization;
            this.OrganizationUnit = dBCA.OrganizationUnit;
            this.State = dBCA.State;
            this.Locale = dBCA.Locale;
            this.CommonName = dBCA.CommonName;
            this.CountryCode = ELDETRAConstants.BuildSubjectCountryCode(dBCA.CountryCode);
            this.AKVTenantID = dBCA.AKVTenantID;
            this.KeyLocation = dBCA.KeyLocation;
            this.PublicKey = dBCA.PublicKey;
            this.Status = dBCA.Status;
            this.CACertificate = dBCA.CACertificate;
            this.CloudProvider = dBCA.CloudProvider;
            this.ExpiryDate = dBCA.ExpiryDate;
            this.CRLRealLocation = dBCA.CRLRealLocation;
            this.CertRealLocation = dBCA.CertRealLocation;
            this.CertFriendlyURL = dBCA.CertFriendlyURL;
            this.CRLFriendlyURL = dBCA.CRLFriendlyURL;
            this.ParentCAID = dBCA.ParentCAID;
            this.ParentCert = dBCA.ParentCert;
            this.LocalParent = dBCA.LocalParent;
            this.OCSPEnabled = dBCA.OCSPEnabled;
            this.SubjectAltNames = dBCA.SubjectAltNames;
        }

        public DBCALocalWorkerModel(DBRetiredCAModel dBCA)
        {
            // Builds a worker view of a retired CA. State and Locale are not copied and stay
            // empty, and Status is set to Retired whatever the source held.
            this.TenantID = dBCA.TenantID;
            this.CAID = dBCA.CAID;
            this.WorkerID = dBCA.WorkerID;
            this.SubID = dBCA.SubID;
            this.CALocation = dBCA.CALocation;
            this.CAKeyType = dBCA.CAKeyType;
            this.CAHashing = dBCA.CAHashing;
            this.Organization = dBCA.Organization;
            this.OrganizationUnit = dBCA.OrganizationUnit;
            this.CommonName = dBCA.CommonName;
            this.CountryCode = dBCA.CountryCode;
            this.AKVTenantID = dBCA.AKVTenantID;
            this.KeyLocation = dBCA.KeyLocation;
            this.PublicKey = dBCA.PublicKey;
            this.CACertificate = dBCA.CACertificate;
            this.CloudProvider = dBCA.CloudProvider;
            this.ExpiryDate = dBCA.ExpiryDate;
            this.Status = "Retired";
            this.CRLRealLocation = dBCA.CRLRealLocation;
            this.CertRealLocation = dBCA.CertRealLocation;
            this.CertFriendlyURL = dBCA.CertFriendlyURL;
            this.CRLFriendlyURL = dBCA.CRLFriendlyURL;
            this.ParentCAID = dBCA.ParentCAID;
            this.ParentCert = dBCA.ParentCert;
            this.LocalParent = dBCA.LocalParent;
            this.OCSPEnabled = dBCA.OCSPEnabled;
            this.SubjectAltNames = dBCA.SubjectAltNames;
        }

        public DBCALocalWorkerModel(DBCAPendingRenewModel dBCA)
        {
            // Builds a worker from a CA pending renewal. CACertificate, State, Locale, ParentCAID,
            // ParentCert and SubjectAltNames are not copied and stay empty strings, and
            // LocalParent stays false.
            this.TenantID = dBCA.TenantID;
            this.CAID = dBCA.CAID;
            this.WorkerID = dBCA.WorkerID;
            this.SubID = dBCA.SubID;
            this.CALocation = dBCA.CALocation;
            this.CAKeyType = dBCA.CAKeyType;
            this.CAHashing = dBCA.CAHashing;
            this.Organization = dBCA.Organization;
            this.OrganizationUnit = dBCA.OrganizationUnit;
            this.CommonName = dBCA.CommonName;
            this.CountryCode = dBCA.CountryCode;
            this.AKVTenantID = dBCA.AKVTenantID;
            this.KeyLocation = dBCA.KeyLocation;
            this.PublicKey = dBCA.PublicKey;
            this.Status = dBCA.Status;
            this.CloudProvider = dBCA.CloudProvider;
            this.ExpiryDate = dBCA.ExpiryDate;
            this.CRLRealLocation = dBCA.CRLRealLocation;
            this.CertRealLocation = dBCA.CertRealLocation;
            this.CertFriendlyURL = dBCA.CertFriendlyURL;
            this.CRLFriendlyURL = dBCA.CRLFriendlyURL;
            this.OCSPEnabled = dBCA.OCSPEnabled;
        }
    }
}
