/*
 * Validates CA settings and incoming CA-management requests, returning an APIResultModel whose
 * Success flag and message describe the first rule that fails. Each method that takes a request
 * object rejects null first, then runs its checks in a fixed order and returns at the first
 * failure, so a caller gets at most one error per call. Many methods check a CA ID through
 * ValidateMSPCAID, which demands a GUID with no whitespace, and then hand over to shared
 * validators such as ValidateMSPCAAndTemplateIDs, ValidateTemplateDetails or
 * ValidateCACreateRequest. HasMissingEntry must pass on a list before AreDirectoryObjectsNamedByID
 * or IsCACreateTemplateComplete walk it, because those helpers dereference the list and its
 * entries. No state is kept; every member is static.
 */
using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;
using SSHManWeb.Shared.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace eldetra.Shared.Services
{
    public static partial class ELDETRAObjectValidatorService
    {
        /// <summary>
        /// Checks general CA settings in this order: CA ID, notification e-mail, the two enum
        /// fields, the daily start day, then the IP list. Only the first failing rule is reported.
        /// </summary>
        public static APIResultModel ValidateCASettings(CADetailInformationModel caSettings)
        {
            if (caSettings == null)
            {
                return new APIResultModel(false, "Error: CA information cannot be null");
            }

            if (!FormatCheckerService.IsGuid(caSettings.CAID))
            {
                return new APIResultModel(false, "Error: Invalid CA ID");
            }
            if (!FormatCheckerService.IsEmail(caSettings.NotificationEmail))
            {
                return new APIResultModel(false, "Error: Invalid Notification Email");
            }
            // The generic Enum.IsDefined rejects integers cast to the enum type that match no
            // named member. For example, a preference deserialized from an out-of-range number
            // fails here, even though the enum type accepts it.
            if (!Enum.IsDefined(caSettings.CAEmailPreference))
            {
                return new APIResultModel(false, "Error: Invalid e-mail preference");
            }
            if (!Enum.IsDefined(caSettings.IpRestrictionMode))
            {
                return new APIResultModel(false, "Error: Invalid IP restriction mode");
            }
            // Zero passes this check and only negative values are rejected. The error text says
            // zero disables the daily e-mails.
            if (caSettings.ExpiryEmailDailyStartDay < 0)
            {
                return new APIResultModel(false, "Error: Daily expiry email start day cannot be negative (0 disables daily emails)");
            }
            // The IP list is checked only when a restriction mode is active. With mode None, a
            // null, empty or malformed list is accepted unchanged.
            if (caSettings.IpRestrictionMode != IpRestrictionMode.None)
            {
                if (caSettings.RestrictedIPs is null || caSettings.RestrictedIPs.Count < 1)
                {
                    return new APIResultModel(false, "Error: At least one IP is required when an IP restriction mode is selected");
                }
                foreach (var ip in caSettings.RestrictedIPs)
                {
                    if (!FormatCheckerService.IsValidIPAddress(ip?.Trim()))
                    {
                        return new APIResultModel(false, "Error: Invalid IP or CIDR range: " + ip);
                    }
                }
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// MSP variant that layers stricter checks on ValidateCASettings: the general settings
        /// first, then the EST bootstrap settings, then the whitespace-free CA ID, and finally a
        /// comparison of the settings' SUBID with the caller's subscriptionID.
        /// </summary>
        public static APIResultModel ValidateMSPCASettings(CADetailInformationModel caSettings, string subscriptionID)
        {
            // This null check exists so the MSP error code is returned. Without it,
            // ValidateCASettings would report null with its own uncoded message.
            if (caSettings is null)
            {
                return new APIResultModel(false, "Error [E1711]: The CA settings are missing");
            }

            var caSettingsResult = ValidateCASettings(caSettings);
            if (!caSettingsResult.Success)
            {
                return caSettingsResult;
            }

            var estBootstrapResult = ValidateEstBootstrapSettings(caSettings);
            if (!estBootstrapResult.Success)
            {
                return estBootstrapResult;
            }

            // ValidateCASettings has already run a GUID check on CAID. This repeat uses the
            // whitespace-free form, so an ID that only passed the first check because of
            // surrounding whitespace is rejected here.
            var caIDResult = ValidateMSPCAID(caSettings.CAID);
            if (!caIDResult.Success)
            {
                return caIDResult;
            }

            return ObjectValidationService.ValidateMSPSubscriptionPayload(caSettings.SUBID, subscriptionID);
        }

        public static APIResultModel ValidateMSPTemplateSecretRequest(MSPTemplateSecretRequest secretRequest)
        {
            if (secretRequest is null)
            {
                return new APIResultModel(false, "Error [E1708]: The template secret request is missing");
            }
            // Rejects a Secret value that matches no named enum member before any ID check runs.
            if (!Enum.IsDefined(secretRequest.Secret))
            {
                return new APIResultModel(false, "Error [E1709]: Invalid template secret");
            }

            return ValidateMSPCAAndTemplateIDs(secretRequest.CAID, secretRequest.TemplateID);
        }

        /// <summary>
        /// Single point for MSP CA ID checks. Many methods below call it first and return its
        /// result unchanged on failure, so every caller reports the same error code for a bad CA
        /// ID.
        /// </summary>
        public static APIResultModel ValidateMSPCAID(string caID)
        {
            if (!FormatCheckerService.IsGuidWithoutWhitespace(caID))
            {
                return new APIResultModel(false, "Error [E1676]: Invalid CA ID");
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateMSPTemplateRequest(MSPTemplateRequest templateRequest)
        {
            if (templateRequest is null)
            {
                return new APIResultModel(false, "Error [E1677]: The template request is missing");
            }

            return ValidateMSPCAAndTemplateIDs(templateRequest.CAID, templateRequest.TemplateID);
        }

        /// <summary>
        /// Checks the CA and template scope first, then the page number, then the page size, and
        /// finally that the requested offset fits in an int.
        /// </summary>
        public static APIResultModel ValidateMSPTemplateCertificatesRequest(MSPTemplateCertificatesRequest certificatesRequest)
        {
            if (certificatesRequest is null)
            {
                return new APIResultModel(false, "Error [E1678]: The certificates request is missing");
            }

            var scopeResult = ValidateMSPCAAndTemplateIDs(certificatesRequest.CAID, certificatesRequest.TemplateID);
            if (!scopeResult.Success)
            {
                return scopeResult;
            }

            var pageResult = IsValidPageNumber(certificatesRequest.PageNumber);
            if (!pageResult.Success)
            {
                // The message from IsValidPageNumber is kept and given this method's own error
                // code as a prefix.
                return new APIResultModel(false, "Error [E1679]: " + pageResult.Message);
            }

            // The page size must be in the range 1 to 4000 inclusive. Zero and negative sizes are
            // rejected, as is anything above 4000.
            if (certificatesRequest.PageSize <= 0 || certificatesRequest.PageSize > 4000)
            {
                return new APIResultModel(false, "Error [E1680]: Page size must be between 1 and " + 4000);
            }

            // The cast to long makes the multiplication run in 64 bits, so a large page number
            // cannot wrap around to a small value. Example: page 600000 with size 4000 gives
            // 2,400,000,000, which is above int.MaxValue (2,147,483,647) and is rejected.
            if ((long)certificatesRequest.PageNumber * certificatesRequest.PageSize > int.MaxValue)
            {
                return new APIResultModel(false, "Error [E1681]: Page number is too large");
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateMSPCALocationRequest(MSPCALocationRequest locationRequest)
        {
            if (locationRequest is null)
            {
                return new APIResultModel(false, "Error [E1722]: The CA location request is missing");
            }

            var caResult = ValidateMSPCAID(locationRequest.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            return ValidateMSPCALocationAndWorkerID(locationRequest.CALocation, locationRequest.WorkerID);
        }

        /// <summary>
        /// Applies the same CA ID and CA location/worker checks as ValidateMSPCALocationRequest,
        /// then adds a check on the OCSP location using the same location rule.
        /// </summary>
        public static APIResultModel ValidateMSPOCSPLocationRequest(MSPOCSPLocationRequest ocspLocationRequest)
        {
            if (ocspLocationRequest is null)
            {
                return new APIResultModel(false, "Error [E1725]: The OCSP location request is missing");
            }

            var caResult = ValidateMSPCAID(ocspLocationRequest.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            var locationResult = ValidateMSPCALocationAndWorkerID(ocspLocationRequest.CALocation, ocspLocationRequest.WorkerID);
            if (!locationResult.Success)
            {
                return locationResult;
            }

            if (!IsValidMSPCALocation(ocspLocationRequest.OCSPLocation))
            {
                return new APIResultModel(false, "Error [E1726]: Invalid OCSP location");
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// Checks both ends of a chain: the CA's ID and location, then the root CA's ID and
        /// location. Both IDs must be whitespace-free GUIDs.
        /// </summary>
        public static APIResultModel ValidateMSPCAChainRequest(MSPCAChainRequest chainRequest)
        {
            if (chainRequest is null)
            {
                return new APIResultModel(false, "Error [E1727]: The chain request is missing");
            }

            var caResult = ValidateMSPCAID(chainRequest.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            if (!IsValidMSPCALocation(chainRequest.CALocation))
            {
                return new APIResultModel(false, "Error [E1737]: Invalid CA location");
            }

            if (!FormatCheckerService.IsGuidWithoutWhitespace(chainRequest.RootCAID))
            {
                return new APIResultModel(false, "Error [E1728]: Invalid root CA ID");
            }

            if (!IsValidMSPCALocation(chainRequest.RootCALocation))
            {
                return new APIResultModel(false, "Error [E1729]: Invalid root CA location");
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateMSPCACertificateImportRequest(MSPCACertificateImportRequest importRequest)
        {
            if (importRequest is null)
            {
                return new APIResultModel(false, "Error [E1730]: The certificate import request is missing");
            }

            var caResult = ValidateMSPCAID(importRequest.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            if (!IsValidMSPCALocation(importRequest.CALocation))
            {
                return new APIResultModel(false, "Error [E1738]: Invalid CA location");
            }

            // Only presence is tested for the certificate and parent certificate. A null, empty or
            // whitespace-only value fails, and the content itself is not parsed here.
            if (string.IsNullOrWhiteSpace(importRequest.Certificate))
            {
                return new APIResultModel(false, "Error [E1731]: The CA certificate is missing");
            }

            if (string.IsNullOrWhiteSpace(importRequest.ParentCertificate))
            {
                return new APIResultModel(false, "Error [E1732]: The issuing CA's certificate is missing");
            }

            return new APIResultModel(true, "Success");
        }

        public static APIResultModel ValidateCertificateRevocationRequest(CertificateRevocationRequest revocationRequest)
        {
            if (revocationRequest is null)
            {
                return new APIResultModel(false, "Error [E1760]: The certificate revocation request is missing");
            }

            var caResult = ValidateMSPCAID(revocationRequest.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            if (!FormatCheckerService.IsSha1Thumbprint(revocationRequest.Thumbprint))
            {
                return new APIResultModel(false, "Error [E1761]: Invalid certificate thumbprint");
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// Checks the CA ID, then the page number. No page size is taken from the request; the page
        /// number check assumes a fixed size of 4000.
        /// </summary>
        public static APIResultModel ValidateShieldNetworkCertificatesRequest(ShieldNetworkCertificatesRequestModel certificatesRequest)
        {
            if (certificatesRequest is null)
            {
                return new APIResultModel(false, "Error [E2586]: The certificates request is missing");
            }

            var caResult = ValidateMSPCAID(certificatesRequest.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            return ValidateNetworkCertificatesPageNumber(certificatesRequest.PageNumber);
        }

        /// <summary>
        /// Zero is a valid first page; only negative numbers fail.
        /// </summary>
        public static APIResultModel ValidateNetworkCertificatesPageNumber(int pageNumber)
        {
            if (pageNumber < 0)
            {
                return new APIResultModel(false, "Error [E2587]: Page number cannot be negative");
            }

            // The 4000L literal makes the product a long, so it cannot overflow. The largest
            // accepted page is 536870: 536870 × 4000 = 2,147,480,000 fits in an int, while 536871
            // × 4000 = 2,147,484,000 does not.
            if (pageNumber * 4000L > int.MaxValue)
            {
                return new APIResultModel(false, "Error [E2594]: Page number is too large");
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// The root CA ID is always checked. After that the request takes one of two paths. An
        /// external subordinate CA is identified by its serial number and the WorkerID is not
        /// examined. An internal one is identified by a WorkerID GUID and the serial number is not
        /// examined.
        /// </summary>
        public static APIResultModel ValidateMSPSubordinateCARevocationRequest(MSPSubordinateCARevocationRequest revocationRequest)
        {
            if (revocationRequest is null)
            {
                return new APIResultModel(false, "Error [E1762]: The subordinate CA revocation request is missing");
            }

            var rootCAResult = ValidateMSPCAID(revocationRequest.RootCAID);
            if (!rootCAResult.Success)
            {
                return rootCAResult;
            }

            if (revocationRequest.IsExternalCA)
            {
                if (!IsCertificateSerialNumber(revocationRequest.SerialNumber))
                {
                    return new APIResultModel(false, "Error [E1763]: Invalid subordinate CA serial number");
                }

                return new APIResultModel(true, "Success");
            }

            if (!FormatCheckerService.IsGuidWithoutWhitespace(revocationRequest.WorkerID))
            {
                return new APIResultModel(false, "Error [E1764]: Invalid subordinate CA location ID");
            }

            return new APIResultModel(true, "Success");
        }

        /// <summary>
        /// Accepts 1 to 40 hexadecimal characters in either case. 40 hex digits encode 20 bytes,
        /// the X.509 maximum for a serial number. Example: "0A1b" passes, while "" or "0x1F" fails,
        /// because 'x' is not a hex digit.
        /// </summary>
        private static bool IsCertificateSerialNumber(string serialNumber)
        {
            return !string.IsNullOrEmpty(serialNumber)
                && serialNumber.Length <= 40
                && serialNumber.All(Uri.IsHexDigit);
        }

        public static APIResultModel ValidateMSPExternalCASigningRequest(ExternalCASigningReq signingRequest)
        {
            if (signingRequest is null)
            {
                return new APIResultModel(false, "Error [E1782]: The subordinate CA signing request is missing");
            }

            var caResult = ValidateMSPCAID(signingRequest.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            return ValidateExternalCAReq(signingRequest);
        }

        /// <summary>
        /// Runs four stages on an MSP template: the CA and template scope, structural completeness,
        /// object-ID naming of directory entries, and the shared ValidateTemplateDetails with its
        /// flag set to true. The MDM connections get a final MSP-specific check.
        /// </summary>
        public static APIResultModel ValidateMSPTemplateDetails(TemplateDetailsModel templateDetails)
        {
            if (templateDetails is null)
            {
                return new APIResultModel(false, "Error [E1825]: The template is missing");
            }

            var scopeResult = ValidateMSPCAAndTemplateIDs(templateDetails.CAID, templateDetails.TemplateID);
            if (!scopeResult.Success)
            {
                return scopeResult;
            }

            // The || chain stops at the first true condition. The .All calls on
            // SCEPSelfServiceProfiles and MdmConnections only run after HasMissingEntry has shown
            // that the list and its entries are non-null. Moving them earlier could throw on a
            // null list. Empty lists count as complete.
            if (string.IsNullOrWhiteSpace(templateDetails.CATemplateType)
                || templateDetails.DomainRestrictions is null
                || HasMissingEntry(templateDetails.SSLCASubjectAltTypes)
                || HasMissingEntry(templateDetails.CustomEKUs)
                || HasMissingEntry(templateDetails.AllowedDomains)
                || HasMissingEntry(templateDetails.Approvers)
                || HasMissingEntry(templateDetails.ApprovedAADRequesters)
                || HasMissingEntry(templateDetails.EKUs)
                || HasMissingEntry(templateDetails.SCEPHashingAllowed)
                || HasMissingEntry(templateDetails.SCEPEncryptionAllowed)
                || HasMissingEntry(templateDetails.ExternalCAsForAuth)
                || HasMissingEntry(templateDetails.SCEPSelfServiceProfiles)
                || !templateDetails.SCEPSelfServiceProfiles.All(IsSelfServiceProfileComplete)
                || HasMissingEntry(templateDetails.MdmConnections)
                || !templateDetails.MdmConnections.All(IsMDMConnectionComplete))
            {
                return new APIResultModel(false, "Error [E1828]: The template is incomplete");
            }

            // This check relies on the completeness check above having passed. That guarantees
            // Approvers, ApprovedAADRequesters and the self-service profiles are non-null lists
            // with no null entries.
            if (!AreDirectoryObjectsNamedByID(templateDetails.Approvers)
                || !AreDirectoryObjectsNamedByID(templateDetails.ApprovedAADRequesters)
                || !templateDetails.SCEPSelfServiceProfiles.All(AreSelfServiceRequestersNamedByID))
            {
                return new APIResultModel(false, "Error [E1835]: Every user, group or application must be named by its object ID");
            }

            // The shared template rules run only after the structural and ID checks, so they never
            // see null lists. The true argument picks that validator's MSP mode.
            var templateResult = ValidateTemplateDetails(templateDetails, true);
            if (!templateResult.Success)
            {
                return templateResult;
            }

            return ValidateMSPJamfConnections(templateDetails.MdmConnections);
        }

        /// <summary>
        /// Checks the public CA template in order: the CA ID, that the four lists are present with
        /// no null entries, that the directory objects are named by ID, and then the shared update
        /// rules.
        /// </summary>
        public static APIResultModel ValidateMSPPublicCATemplateDetails(PublicCATemplateDetails publicCATemplate)
        {
            if (publicCATemplate is null)
            {
                return new APIResultModel(false, "Error [E1826]: The public CA template is missing");
            }

            var caResult = ValidateMSPCAID(publicCATemplate.CAID);
            if (!caResult.Success)
            {
                return caResult;
            }

            if (HasMissingEntry(publicCATemplate.AllowedDomains)
                || HasMissingEntry(publicCATemplate.TemplateAllowedDomains)
                || HasMissingEntry(publicCATemplate.Approvers)
                || HasMissingEntry(publicCATemplate.ApprovedAADRequesters))
            {
                return new APIResultModel(false, "Error [E1829]: The public CA template is incomplete");
            }

            if (!AreDirectoryObjectsNamedByID(publicCATemplate.Approvers) || !AreDirectoryObjectsNamedByID(publicCATemplate.ApprovedAADRequesters))
            {
                return new APIResultModel(false, "Error [E1836]: Every user, group or application must be named by its object ID");
            }

            return ValidateCAUpdateRequest(publicCATemplate);
        }

        /// <summary>
        /// Rejects a null or incomplete connection before the shared MDM connection rules run with
        /// their flag set to true. The single connection is then wrapped in an array so it can go
        /// through the same MSP check as template connection lists.
        /// </summary>
        public static APIResultModel ValidateMSPMDMConnection(MDMConnectionDetails mdmConnection)
        {
            if (mdmConnection is null)
            {
                return new APIResultModel(false, "Error [E1827]: The MDM connection is missing");
            }

            if (!IsMDMConnectionComplete(mdmConnection))
            {
                return new APIResultModel(false, "Error [E1830]: The MDM connection is incomplete");
            }

            var connectionResult = ValidateMDMConnectionDetails(mdmConnection, true);
            if (!connectionResult.Success)
            {
                return connectionResult;
            }

            return ValidateMSPJamfConnections(new[] { mdmConnection });
        }

        /// <summary>
        /// Validates a private CA creation in layers: the CA type, structural completeness,
        /// directory object naming, then three template restrictions, then the shared create rules.
        /// Last comes the MSP MDM check on connections of ACME-enabled templates.
        /// </summary>
        public static APIResultModel ValidateMSPCACreateRequest(CACreateRequestModel caRequest)
        {
            if (caRequest is null)
            {
                return new APIResultModel(false, "Error [E2700]: The CA create request is missing");
            }

            // The literal is the receiver, so a null CAType gives false and is rejected rather
            // than throwing. The comparison is ordinal and case-sensitive, so "privateca" also
            // fails.
            if (!"PrivateCA".Equals(caRequest.CAType))
            {
                return new APIResultModel(false, "Error [E2701]: This request can only create a private CA");
            }

            // Every issuer field must be non-null, but an empty string still passes this step.
            // Lists may be empty but not null or hold null entries. IsCACreateTemplateComplete
            // runs last, so each template it receives is already known to be non-null.
            if (caRequest.SelectedSub is null
                || caRequest.CAIssuerInformation is null
                || caRequest.CAIssuerInformation.CommonName is null
                || caRequest.CAIssuerInformation.Organization is null
                || caRequest.CAIssuerInformation.OrganizationUnit is null
                || caRequest.CAIssuerInformation.Locality is null
                || caRequest.CAIssuerInformation.State is null
                || caRequest.CAIssuerInformation.CountryCode is null
                || caRequest.CALocation is null
                || caRequest.CAKeyType is null
                || caRequest.CATier is null
                || HasMissingEntry(caRequest.CAIssuerInformation.SubjectAltNames)
                || HasMissingEntry(caRequest.OCSPExtraLocations)
                || HasMissingEntry(caRequest.SecondaryLocations)
                || HasMissingEntry(caRequest.CATemplates)
                || !caRequest.CATemplates.All(IsCACreateTemplateComplete))
            {
                return new APIResultModel(false, "Error [E2702]: The CA create request is incomplete");
            }

            // Completeness has already been established, so each template's Approvers and
            // ApprovedAADRequesters are non-null with no null entries when this lambda walks them.
            if (!caRequest.CATemplates.All(template => AreDirectoryObjectsNamedByID(template.Approvers) && AreDirectoryObjectsNamedByID(template.ApprovedAADRequesters)))
            {
                return new APIResultModel(false, "Error [E2703]: Every user, group or application must be named by its object ID");
            }

            // A template in this request may not name a parent CA. Any non-blank ParentCAID
            // rejects the whole request.
            if (caRequest.CATemplates.Any(template => !string.IsNullOrWhiteSpace(template.ParentCAID)))
            {
                return new APIResultModel(false, "Error [E2704]: A CA template cannot name a parent CA");
            }

            // Exact, case-sensitive match on the type string. A template of this type anywhere in
            // the list rejects the whole request.
            if (caRequest.CATemplates.Any(template => "Smart Card Template".Equals(template.CATemplateType)))
            {
                return new APIResultModel(false, "Error [E2725]: A smart card CA template cannot be created here");
            }

            if (caRequest.CATemplates.Any(template => !string.IsNullOrWhiteSpace(template.EZSCRequestor)))
            {
                return new APIResultModel(false, "Error [E2716]: A CA template cannot name an EZCMS instance");
            }

            var createResult = ValidateCACreateRequest(caRequest);
            if (!createResult.Success)
            {
                return createResult;
            }

            // Only templates with ACME set contribute connections. Example: with one ACME template
            // holding two connections and one non-ACME template holding one, just the two ACME
            // connections are checked. If no template has ACME set, an empty sequence is passed
            // on.
            return ValidateMSPJamfConnections(caRequest.CATemplates.Where(template => template.ACME).SelectMany(template => template.MdmConnections));
        }

        /// <summary>
        /// Validates a public CA creation: the exact provider string, no credentials or profile ID,
        /// a complete template, and directory objects named by ID. The shared create rules then run
        /// with all three flags set to true.
        /// </summary>
        public static APIResultModel ValidateMSPPublicCACreateRequest(PublicCARequest caRequest)
        {
            if (caRequest is null)
            {
                return new APIResultModel(false, "Error [E2705]: The public CA create request is missing");
            }

            if (!"Let's Encrypt CA".Equals(caRequest.CAProvider))
            {
                return new APIResultModel(false, "Error [E2706]: This request can only create a Let's Encrypt CA");
            }

            // Whitespace-only values count as absent. Any real value in the user name, password or
            // profile ID rejects the request.
            if (!string.IsNullOrWhiteSpace(caRequest.CAProviderUserName)
                || !string.IsNullOrWhiteSpace(caRequest.CAProviderPassword)
                || !string.IsNullOrWhiteSpace(caRequest.CAProfileID))
            {
                return new APIResultModel(false, "Error [E2707]: A Let's Encrypt CA takes no provider credentials");
            }

            // DomainRestrictions must be present. The three lists may be empty, but may not be
            // null or hold null entries.
            if (caRequest.SelectedSub is null
                || caRequest.CATemplate is null
                || caRequest.CATemplate.DomainRestrictions is null
                || HasMissingEntry(caRequest.CATemplate.AllowedDomains)
                || HasMissingEntry(caRequest.CATemplate.Approvers)
                || HasMissingEntry(caRequest.CATemplate.ApprovedAADRequesters))
            {
                return new APIResultModel(false, "Error [E2708]: The public CA create request is incomplete");
            }

            if (!AreDirectoryObjectsNamedByID(caRequest.CATemplate.Approvers) || !AreDirectoryObjectsNamedByID(caRequest.CATemplate.ApprovedAADRequesters))
            {
                return new APIResultModel(false, "Error [E2709]: Every user, group or application must be named by its object ID");
            }

            return ValidateCACreateRequest(caRequest, true, true, true);
        }

        /// <summary>
        /// Only called after HasMissingEntry has passed on CATemplates, so the template itself is
        /// non-null. The final .All runs only once MdmConnections is known to be a list with no
        /// null entries, because &amp;&amp; stops at the first false term.
        /// </summary>
        private static bool IsCACreateTemplateComplete(CACertTemplateReqModel caTemplateReq)
        {
            return caTemplateReq.CATemplateType is not null
                && caTemplateReq.DomainRestrictions is not null
                && !HasMissingEntry(caTemplateReq.KeyUsage)
                && !HasMissingEntry(caTemplateReq.EKUs)
                && !HasMissingEntry(caTemplateReq.CustomEKUs)
                && !HasMissingEntry(caTemplateReq.SSLCASubjectAltTypes)
                && !HasMissingEntry(caTemplateReq.AllowedDomains)
                && !HasMissingEntry(caTemplateReq.Approvers)
                && !HasMissingEntry(caTemplateReq.ApprovedAADRequesters)
                && !HasMissingEntry(caTemplateReq.MdmConnections)
                && caTemplateReq.MdmConnections.All(IsMDMConnectionComplete);
        }

        /// <summary>
        /// Determines whether a list is missing or contains any null entries.
        /// </summary>
        private static bool HasMissingEntry<TEntry>(IEnumerable<TEntry> entries)
        {
            // Example: null gives true, [a, null] gives true, and an empty list gives false. An
            // empty list therefore passes every completeness check that uses this helper.
            return entries is null || entries.Any(entry => entry is null);
        }

        /// <summary>
        /// Determines whether a value is a valid domain name, wildcards allowed, with no whitespace and at most 253 characters.
        /// </summary>
        private static bool IsAllowedDomainName(string domain)
        {
            // The && chain stops at the first false term, so the whitespace and length tests run
            // only after ValidateDomain has succeeded. 253 characters is the DNS limit on the text
            // form of a full domain name.
            return ValidateDomain(domain, true).Success && !domain.Any(char.IsWhiteSpace) && domain.Length <= 253;
        }

        /// <summary>
        /// An empty list returns true. Each object needs a whitespace-free GUID ObjectId and an
        /// ObjectType found in TemplateACLObjectTypes. A null list or null entry would throw, which
        /// is why callers run HasMissingEntry first.
        /// </summary>
        private static bool AreDirectoryObjectsNamedByID(List<AADObjectModel> directoryObjects)
        {
            return directoryObjects.All(directoryObject =>
                FormatCheckerService.IsGuidWithoutWhitespace(directoryObject.ObjectId)
                && TemplateACLObjectTypes.Contains(directoryObject.ObjectType));
        }
    }
}
