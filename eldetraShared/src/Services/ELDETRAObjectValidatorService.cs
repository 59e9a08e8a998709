using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;
using SSHManWeb.Shared.Services;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace eldetra.Shared.Services
{
    public static partial class ELDETRAObjectValidatorService
    {
        /// <summary>
        /// Splits a stored comma list (providers, EKU OIDs, key usages) into its trimmed entries,
        /// in order, without blank entries.
        /// </summary>
        public static List<string> SplitDeviceEnrollmentPolicyList(string list)
        {
            return [.. (list ?? string.Empty).Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)];
        }

        /// <summary>The EKUs a device certificate may never carry, whatever its policy allows.</summary>
        public static bool IsRefusedDeviceEnrollmentEKU(string eku)
        {
            string oid = eku?.Trim() ?? string.Empty;
            return oid == ELDETRAConstants.AnyEKU.Oid
                || oid == ELDETRAConstants.SmartCardLogonEKU.Oid
                || oid == ELDETRAConstants.KDCAuthForDCsEKU.Oid;
        }

        /// <summary>
        /// Checks DNS challenge credentials: a known provider, the domain and zone, the secret when
        /// the provider needs it, and a delegation id in the form GetDelegationId gives.
        /// </summary>
        public static APIResultModel ValidateDnsCredentials(DnsChallengeCredentials? credentials, bool requireSecretForProvider)
        {
            if (credentials == null)
            {
                return new APIResultModel(false, "Error: DNS credentials cannot be null");
            }
            if (!Enum.IsDefined(credentials.Provider))
            {
                return new APIResultModel(false, "Error: Invalid DNS provider");
            }
            if (string.IsNullOrWhiteSpace(credentials.Domain))
            {
                return new APIResultModel(false, "Error: The domain of the DNS credentials cannot be empty");
            }
            if (string.IsNullOrWhiteSpace(credentials.ZoneId))
            {
                return new APIResultModel(false, "Error: The DNS zone cannot be empty");
            }
            if (requireSecretForProvider && string.IsNullOrWhiteSpace(credentials.Secret))
            {
                return new APIResultModel(false, "Error: The DNS provider secret cannot be empty");
            }
            if (!string.IsNullOrWhiteSpace(credentials.CnameDelegationId) && !DBDomainRegistration.IsValidDelegationId(credentials.CnameDelegationId))
            {
                return new APIResultModel(false, "Error: Invalid CNAME delegation id");
            }
            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// The directory object types that a template or self-service ACL may name.
        /// </summary>
        private static readonly string[] TemplateACLObjectTypes = ["User", "Group", "Application"];

        public static APIResultModel ValidateEstBootstrapSettings(CADetailInformationModel caSettings)
        {
            if (!Enum.IsDefined(caSettings.EstBootstrapMode))
            {
                return new APIResultModel(false, "Error [E1712]: Invalid EST bootstrap mode");
            }
            if (HasMissingEntry(caSettings.EstBootstrapTrusts))
            {
                return new APIResultModel(false, "Error [E1713]: The EST bootstrap trusts are incomplete");
            }
            foreach (var trust in caSettings.EstBootstrapTrusts)
            {
                if (!Enum.IsDefined(trust.TrustType))
                {
                    return new APIResultModel(false, "Error [E1714]: Invalid EST bootstrap trust type");
                }
                if (string.IsNullOrWhiteSpace(trust.TrustedValue))
                {
                    return new APIResultModel(false, "Error [E1715]: An EST bootstrap trust has no trusted value");
                }
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateMSPCAAndTemplateIDs(string caID, string templateID)
        {
            var caResult = ValidateMSPCAID(caID);
            if (!caResult.Success)
            {
                return caResult;
            }
            if (!FormatCheckerService.IsGuidWithoutWhitespace(templateID))
            {
                return new APIResultModel(false, "Error [E1710]: Invalid template ID");
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// Page numbers start at 0. The message has no error prefix, because callers add their own.
        /// </summary>
        public static APIResultModel IsValidPageNumber(int pageNumber)
        {
            if (pageNumber < 0)
            {
                return new APIResultModel(false, "Page number cannot be negative");
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateMSPCALocationAndWorkerID(string caLocation, string workerID)
        {
            if (!IsValidMSPCALocation(caLocation))
            {
                return new APIResultModel(false, "Error [E1723]: Invalid CA location");
            }
            if (!FormatCheckerService.IsGuidWithoutWhitespace(workerID))
            {
                return new APIResultModel(false, "Error [E1724]: Invalid worker ID");
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// CA locations are Azure region names, such as "eastus".
        /// </summary>
        public static bool IsValidMSPCALocation(string location)
        {
            return AppConstants.AZUREREGIONS.Contains(location);
        }

        private static bool IsSelfServiceProfileComplete(SelfServiceProfileModel selfServiceProfile)
        {
            return selfServiceProfile.SelfServiceProfile is not null
                && !HasMissingEntry(selfServiceProfile.GuestProfiles)
                && selfServiceProfile.GuestProfiles.All(guest => guest.GuestProfile is not null && !HasMissingEntry(guest.Acls))
                && !HasMissingEntry(selfServiceProfile.Acls)
                && !HasMissingEntry(selfServiceProfile.Sans)
                && !HasMissingEntry(selfServiceProfile.EKUs)
                && !HasMissingEntry(selfServiceProfile.KeyUsages);
        }

        /// <summary>
        /// The connection fields must be present, though they may be empty.
        /// </summary>
        private static bool IsMDMConnectionComplete(MDMConnectionDetails mdmConnection)
        {
            return mdmConnection.Provider is not null
                && mdmConnection.ProviderURL is not null
                && mdmConnection.ClientID is not null
                && mdmConnection.ClientSecret is not null
                && !HasMissingEntry(mdmConnection.WhitelistedDevices);
        }

        private static bool AreSelfServiceRequestersNamedByID(SelfServiceProfileModel selfServiceProfile)
        {
            // The same rule as for approvers and requesters, read from each ACL's object ID and type.
            return AreDirectoryObjectsNamedByID([.. selfServiceProfile.Acls.Select(acl => new AADObjectModel(acl.ObjectID, string.Empty, acl.ObjectType))]);
        }

        /// <summary>
        /// Runs after the completeness checks, so every list and entry is present. The isMSP flag is
        /// passed by the MSP path; the checks are the same for every caller.
        /// </summary>
        public static APIResultModel ValidateTemplateDetails(TemplateDetailsModel templateDetails, bool isMSP)
        {
            if (!Enum.IsDefined(templateDetails.CAEmailPreference))
            {
                return new APIResultModel(false, "Error [E1841]: Invalid e-mail preference");
            }

            return ValidateTemplateRules(templateDetails.MaxCertLifeDays,
                                         templateDetails.DomainRestrictions,
                                         templateDetails.AllowedDomains.Select(domain => domain.Message),
                                         templateDetails.SSLCASubjectAltTypes);
        }

        /// <summary>
        /// Rules shared by template edits and CA create requests: a lifetime of at least one day, a
        /// known domain restriction, valid allowed domains (wildcards allowed) and known SAN types.
        /// </summary>
        private static APIResultModel ValidateTemplateRules(int maxCertLifeDays, string? domainRestrictions, IEnumerable<string> allowedDomains, IEnumerable<APIResultModel> subjectAltTypes)
        {
            if (maxCertLifeDays < 1)
            {
                return new APIResultModel(false, "Error [E1837]: The maximum certificate lifetime must be at least one day");
            }
            if (!ELDETRAConstants.ALLOWDOMAINTYPES.Contains(domainRestrictions))
            {
                return new APIResultModel(false, "Error [E1838]: Invalid domain restriction");
            }
            foreach (var domain in allowedDomains)
            {
                if (!IsAllowedDomainName(domain))
                {
                    return new APIResultModel(false, "Error [E1839]: Invalid domain: " + domain);
                }
            }
            foreach (var subjectAltType in subjectAltTypes)
            {
                // The stored form is the type's number, so only known SAN types can be saved.
                if (!ELDETRAConstants.AllowedSSLSans.Contains(subjectAltType.Message))
                {
                    return new APIResultModel(false, "Error [E1840]: Invalid subject alternative name type: " + subjectAltType.Message);
                }
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// MSP connections must be Jamf Pro connections reached over HTTPS with client credentials. An
        /// empty sequence passes.
        /// </summary>
        public static APIResultModel ValidateMSPJamfConnections(IEnumerable<MDMConnectionDetails> mdmConnections)
        {
            foreach (var mdmConnection in mdmConnections)
            {
                if (!"Jamf Pro".Equals(mdmConnection.Provider))
                {
                    return new APIResultModel(false, "Error [E1831]: Only Jamf Pro connections are supported");
                }
                if (!Uri.TryCreate(mdmConnection.ProviderURL, UriKind.Absolute, out Uri? providerURL) || providerURL.Scheme != Uri.UriSchemeHttps)
                {
                    return new APIResultModel(false, "Error [E1832]: The Jamf Pro URL must be an HTTPS address");
                }
                if (string.IsNullOrWhiteSpace(mdmConnection.ClientID))
                {
                    return new APIResultModel(false, "Error [E1833]: The Jamf Pro client ID is missing");
                }
                if (string.IsNullOrWhiteSpace(mdmConnection.ClientSecret))
                {
                    return new APIResultModel(false, "Error [E1834]: The Jamf Pro client secret is missing");
                }
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// Runs after the completeness check. The isMSP flag is passed by the MSP path; the checks are
        /// the same for every caller.
        /// </summary>
        public static APIResultModel ValidateMDMConnectionDetails(MDMConnectionDetails mdmConnection, bool isMSP)
        {
            if (!Uri.TryCreate(mdmConnection.ProviderURL, UriKind.Absolute, out _))
            {
                return new APIResultModel(false, "Error [E1842]: Invalid MDM provider URL");
            }
            if (mdmConnection.WhitelistedDevices.Any(device => string.IsNullOrWhiteSpace(device.SerialNumber)))
            {
                return new APIResultModel(false, "Error [E1843]: Every allowed device needs a serial number");
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateCAUpdateRequest(PublicCATemplateDetails publicCATemplate)
        {
            return ValidateTemplateRules(publicCATemplate.MaxCertLifeDays,
                                         publicCATemplate.DomainRestrictions,
                                         publicCATemplate.AllowedDomains.Select(domain => domain.DomainName)
                                             .Concat(publicCATemplate.TemplateAllowedDomains.Select(domain => domain.Message)),
                                         []);
        }

        /// <summary>
        /// Runs after the completeness checks, so the subject, locations and templates are present.
        /// </summary>
        public static APIResultModel ValidateCACreateRequest(CACreateRequestModel caRequest)
        {
            if (!FormatCheckerService.IsEmail(caRequest.NotificationEmail))
            {
                return new APIResultModel(false, "Error [E2710]: Invalid notification email");
            }
            if (!FormatCheckerService.IsGuidWithoutWhitespace(caRequest.SelectedSub.SubscriptionID))
            {
                return new APIResultModel(false, "Error [E2711]: Invalid subscription ID");
            }
            // The lifetime is in years.
            if (caRequest.CALifeTime < 1)
            {
                return new APIResultModel(false, "Error [E2712]: The CA lifetime must be at least one year");
            }
            if (!IsValidMSPCALocation(caRequest.CALocation)
                || !caRequest.OCSPExtraLocations.All(IsValidMSPCALocation)
                || !caRequest.SecondaryLocations.All(location => IsValidMSPCALocation(location.CALocation)))
            {
                return new APIResultModel(false, "Error [E2713]: Invalid CA location");
            }
            // The issuer subject carries its own data annotations; the first one broken is reported.
            var issuerErrors = new List<ValidationResult>();
            if (!Validator.TryValidateObject(caRequest.CAIssuerInformation, new ValidationContext(caRequest.CAIssuerInformation), issuerErrors, true))
            {
                return new APIResultModel(false, "Error [E2714]: " + issuerErrors[0].ErrorMessage);
            }
            foreach (var template in caRequest.CATemplates)
            {
                var templateResult = ValidateTemplateRules(template.MaxCertLifeDays,
                                                           template.DomainRestrictions,
                                                           template.AllowedDomains.Select(domain => domain.Message),
                                                           template.SSLCASubjectAltTypes);
                if (!templateResult.Success)
                {
                    return templateResult;
                }
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// Each flag switches on one group of checks: the notification email, the subscription ID and
        /// the template rules.
        /// </summary>
        public static APIResultModel ValidateCACreateRequest(PublicCARequest caRequest, bool checkNotificationEmail, bool checkSubscription, bool checkTemplate)
        {
            if (checkNotificationEmail && !FormatCheckerService.IsEmail(caRequest.NotificationEmail))
            {
                return new APIResultModel(false, "Error [E2710]: Invalid notification email");
            }
            if (checkSubscription && !FormatCheckerService.IsGuidWithoutWhitespace(caRequest.SelectedSub.SubscriptionID))
            {
                return new APIResultModel(false, "Error [E2711]: Invalid subscription ID");
            }
            if (checkTemplate)
            {
                return ValidateTemplateRules(caRequest.CATemplate.MaxCertLifeDays,
                                             caRequest.CATemplate.DomainRestrictions,
                                             caRequest.CATemplate.AllowedDomains.Select(domain => domain.DomainName),
                                             []);
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateExternalCAReq(ExternalCASigningReq signingRequest)
        {
            try
            {
                // Loading checks the request's own signature, so a CSR changed after signing fails.
                CertificateRequest.LoadSigningRequestPem(signingRequest.CSR, HashAlgorithmName.SHA256);
            }
            catch (Exception ex) when (ex is CryptographicException or ArgumentException)
            {
                return new APIResultModel(false, "Error [E1783]: Invalid certificate signing request");
            }
            if (signingRequest.LengthInMonths < 1)
            {
                return new APIResultModel(false, "Error [E1784]: The requested validity must be at least one month");
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// Checks a DNS name of at least two labels, each 1 to 63 letters, digits or inner hyphens,
        /// with one leading "*." label when wildcards are allowed. Null input fails; it never throws.
        /// </summary>
        public static APIResultModel ValidateDomain(string domain, bool allowWildcard)
        {
            var labels = (allowWildcard && domain?.StartsWith("*.") == true ? domain[2..] : domain)?.Split('.');
            if (labels is null || labels.Length < 2 || !labels.All(label =>
                label.Length is > 0 and <= 63
                && label.All(c => char.IsAsciiLetterOrDigit(c) || c == '-')
                && label[0] != '-' && label[^1] != '-'))
            {
                return new APIResultModel(false, "Error: Invalid domain name");
            }

            return new APIResultModel(true, "Success");
        }
    }
}
