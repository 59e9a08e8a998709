/*
 * Inventories vault keys by kind and hardware platform. Each entry records one key's kind, owner,
 * lookup outcome, reported platform and certificate expiry. From these it derives a platform state
 * and decides whether the key needs replacing: it does when it was found on platform "1" and its
 * certificate does not expire before AppConstants.KeyVaultHsmPlatformOneRetirementDate. The
 * summary groups entries by kind and then by platform state into sorted count rows, collects the
 * keys to replace, and serializes the counts with enum names written as strings.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    public class HsmPlatformInventoryEntry
    {
        public const string PlatformNotReported = "NotReported";

        /// <summary>
        /// JsonConstructor lets the deserializer fill these get-only properties, matching JSON
        /// names to constructor parameters.
        /// </summary>
        [JsonConstructor]
        public HsmPlatformInventoryEntry(HsmPlatformInventoryKeyKind kind, string tenantID, string caID,
            string recordID, bool? isCustomerVault, KeyVaultKeyLookupOutcome lookupOutcome,
            string hsmPlatform, DateTimeOffset? certificateExpiry)
        {
            Kind = kind;
            TenantID = tenantID;
            CAID = caID;
            RecordID = recordID;
            IsCustomerVault = isCustomerVault;
            LookupOutcome = lookupOutcome;
            HsmPlatform = hsmPlatform;
            CertificateExpiry = certificateExpiry;
        }

        public HsmPlatformInventoryKeyKind Kind { get; }

        public string TenantID { get; }

        public string CAID { get; }

        public string RecordID { get; }

        public bool? IsCustomerVault { get; }

        public KeyVaultKeyLookupOutcome LookupOutcome { get; }
        public string HsmPlatform { get; }
        public DateTimeOffset? CertificateExpiry { get; }

        /// <summary>
        /// Any outcome other than Found gives the enum name, such as "AccessDenied". A found key
        /// with a blank platform gives "NotReported"; otherwise the reported string is returned
        /// unchanged.
        /// </summary>
        public string GetPlatformState()
        {
            if (LookupOutcome != KeyVaultKeyLookupOutcome.Found)
            {
                return LookupOutcome.ToString();
            }
            if (string.IsNullOrWhiteSpace(HsmPlatform))
            {
                return PlatformNotReported;
            }
            return HsmPlatform;
        }

        public bool IsOnRetiringPlatform()
        {
            // An exact ordinal match on "1" is required, and only for found keys.
            return LookupOutcome == KeyVaultKeyLookupOutcome.Found &&
                HsmPlatform == "1";
        }

        public bool IsOutOfUseBeforeRetirement()
        {
            // The comparison is strict, so an expiry equal to the retirement date is not out of
            // use. A null expiry also counts as not out of use.
            return CertificateExpiry is { } expiry && expiry < AppConstants.KeyVaultHsmPlatformOneRetirementDate;
        }

        /// <summary>
        /// A found key on "1" with no certificate expiry therefore needs replacing.
        /// </summary>
        public bool NeedsReplacing()
        {
            return IsOnRetiringPlatform() && !IsOutOfUseBeforeRetirement();
        }
    }

    public class HsmPlatformInventoryCount
    {
        public HsmPlatformInventoryCount(HsmPlatformInventoryKeyKind kind, string platformState,
            int keyCount, int outOfUseBeforeRetirementCount, int withoutCertificateCount)
        {
            Kind = kind;
            PlatformState = platformState;
            KeyCount = keyCount;
            OutOfUseBeforeRetirementCount = outOfUseBeforeRetirementCount;
            WithoutCertificateCount = withoutCertificateCount;
        }

        public HsmPlatformInventoryKeyKind Kind { get; }
        public string PlatformState { get; }
        public int KeyCount { get; }
        public int OutOfUseBeforeRetirementCount { get; }
        public int WithoutCertificateCount { get; }
    }

    public class HsmPlatformInventorySummary
    {
        /// <summary>
        /// Built once and shared. The enum converter writes Kind as a name such as "OCSPResponder"
        /// instead of its number.
        /// </summary>
        static readonly JsonSerializerOptions CountsJsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.General)
        {
            Converters = { new JsonStringEnumConverter() }
        };

        public HsmPlatformInventorySummary(List<HsmPlatformInventoryEntry> inventoryEntries)
        {
            ArgumentNullException.ThrowIfNull(inventoryEntries);

            Counts = new List<HsmPlatformInventoryCount>();
            // Kinds sort by enum value, which is declaration order. Platform states then sort
            // ordinally, so "1" precedes "AccessDenied", which precedes "NotReported". Only
            // combinations that occur produce rows, and empty input gives no rows.
            foreach (var kindGroup in inventoryEntries.GroupBy(inventoryEntry => inventoryEntry.Kind).OrderBy(kindGroup => kindGroup.Key).ToList())
            {
                foreach (var platformGroup in kindGroup.GroupBy(inventoryEntry => inventoryEntry.GetPlatformState())
                    .OrderBy(platformGroup => platformGroup.Key, StringComparer.Ordinal).ToList())
                {
                    // For example, three CertificateAuthority keys found on "1", one expiring
                    // before retirement and one with no expiry, give the row
                    // (CertificateAuthority, "1", 3, 1, 1).
                    Counts.Add(new HsmPlatformInventoryCount(
                        kindGroup.Key,
                        platformGroup.Key,
                        platformGroup.Count(),
                        platformGroup.Count(inventoryEntry => inventoryEntry.IsOutOfUseBeforeRetirement()),
                        platformGroup.Count(inventoryEntry => inventoryEntry.CertificateExpiry == null)));
                }
            }

            // Keeps the input order and does not depend on the grouping above.
            KeysToReplace = inventoryEntries.Where(inventoryEntry => inventoryEntry.NeedsReplacing()).ToList();
        }

        public List<HsmPlatformInventoryCount> Counts { get; }

        public List<HsmPlatformInventoryEntry> KeysToReplace { get; }

        public string GetCountsAsJson()
        {
            return JsonSerializer.Serialize(Counts, CountsJsonOptions);
        }
    }

    public enum HsmPlatformInventoryKeyKind
    {
        CertificateAuthority,
        RetiredCertificateAuthority,
        OCSPResponder,
        SCEPRegistrationAuthority,
        SelfServiceEscrow,
        DeviceEnrollmentWrapKey,
        ACMEAccount,
        VaultTestKey,
        PendingRenewalCertificateAuthority,
        SSHCertificateAuthority
    }
}
