/*
 * Builds the enrollment endpoint URLs for one local CA under a template. Each URL comes from
 * SCEPURLService using the same base URL, tenant ID, CA ID and CA location. Only IntuneURL is
 * always built; the other URLs are filled only when the template enables the matching feature and
 * stay empty otherwise.
 */
using SSHManWeb.Shared.Services;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// used to return list of all urls associated with ca. Useful for SCEP clients.
    /// </summary>
    public class SCEPTemplateDetails
    {
        public string IntuneURL { get; set; } = string.Empty;

        public string DynamicChallengeURL { get; set; } = string.Empty;

        public string DynamicRequestURL { get; set; } = string.Empty;

        public string StaticRequestURL { get; set; } = string.Empty;

        public string ACMEDirectoryURL { get; set; } = string.Empty;

        public string Location { get; set; } = string.Empty;

        public SCEPTemplateDetails()
        {
        }

        public SCEPTemplateDetails(LocalCADetailsModel localCA, string baseURL, TemplateDetailsModel templateDetails)
        {
            Location = localCA.CALocation;
            // Trims every trailing slash, so a base URL ending in one or more slashes yields the
            // same URLs as one without.
            baseURL = baseURL.TrimEnd('/');

            IntuneURL = SCEPURLService.GetIntuneURL(baseURL, templateDetails.TenantID, localCA.CAID, localCA.CALocation);

            // The dynamic challenge setting turns on both the request URL and the challenge URL
            // together.
            if (templateDetails.SCEPDynamicChallenge)
            {
                DynamicRequestURL = SCEPURLService.GetDynamicRequestURL(baseURL, templateDetails.TenantID, localCA.CAID, localCA.CALocation);
                DynamicChallengeURL = SCEPURLService.GetDynamicChallengeURL(baseURL, templateDetails.TenantID, localCA.CAID, localCA.CALocation);
            }

            if (templateDetails.SCEPStaticChallenge)
            {
                StaticRequestURL = SCEPURLService.GetStaticURL(baseURL, templateDetails.TenantID, localCA.CAID, localCA.CALocation);
            }

            if (templateDetails.ACME)
            {
                ACMEDirectoryURL = SCEPURLService.GetACMEDirectoryURL(baseURL, templateDetails.TenantID, localCA.CAID, localCA.CALocation);
            }
        }
    }
}
