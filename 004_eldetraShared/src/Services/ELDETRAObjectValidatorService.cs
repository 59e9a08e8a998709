using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;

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
    }
}
