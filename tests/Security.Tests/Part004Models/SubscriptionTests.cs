/*
 * Checks how the subscription record and its admin view decide own key vault use, detect a Log
 * Analytics SIEM and copy fields from a stored record or a SaaS subscription. It also checks how
 * HSM platform inventory entries report their state and which keys need replacing. Every case
 * starts from the same fully valid stored record and changes one field at a time, so each
 * assertion shows the effect of a single rule.
 */
using System.Text.Json;
using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part004Models;

public class SubscriptionTests
{
    /// <summary>
    /// A full resource ID of a Log Analytics workspace. The SIEM check accepts this form, and
    /// replacing it with a bare key makes it fail.
    /// </summary>
    private const string Workspace = "/subscriptions/s1/resourceGroups/rg/providers/Microsoft.OperationalInsights/workspaces/ws";

    /// <summary>
    /// This baseline passes every check: support type 2, ShieldSub left at its default, BYOK on,
    /// and a connected SIEM with a resource ID and a known region. MSPTenantID is null here so the
    /// view can be seen turning it into an empty string.
    /// </summary>
    private static DbSubscriptionAdminInfoModel Stored() => new()
    {
        SubscriptionID = "sub-1",
        TenantID = "tenant-1",
        PlanName = "Enterprise",
        FriendlyName = "Contoso",
        KeyLocation = "westus",
        IsActive = true,
        BYOK = true,
        SupportType = 2,
        SIEMConnected = true,
        SIEMID = Workspace,
        SIEMKeyLocation = "westeurope",
        MSPTenantID = null!,
    };

    /// <summary>
    /// Rows: support type 2 outside shield is allowed; type 1 is refused; type 3 inside shield is
    /// refused even though it is 2 or more.
    /// </summary>
    [Theory]
    [InlineData(2, false, true)]
    [InlineData(1, false, false)]
    [InlineData(3, true, false)]
    public void OwnKeyVaultsNeedSupportTwoOrMoreOutsideShield(int supportType, bool shield, bool allowed)
    {
        // The static rule and the instance method must agree for the same inputs.
        Assert.Equal(allowed, DbSubscriptionAdminInfoModel.CanSupportTypeUseOwnKeyVaults(supportType, shield));
        var sub = Stored();
        sub.SupportType = supportType;
        sub.ShieldSub = shield;
        Assert.Equal(allowed, sub.CanUseOwnKeyVaults());
        // UsesOwnKeyVaults is true only when the record may use own key vaults and BYOK is also
        // set. The baseline has BYOK on, so it follows allowed here.
        Assert.Equal(allowed, sub.UsesOwnKeyVaults());
        sub.BYOK = false;
        // With BYOK off, the record reports no own key vaults even when its support type allows
        // them.
        Assert.False(sub.UsesOwnKeyVaults());
    }

    [Fact]
    public void NewLogAnalyticsSiemNeedsConnectedSentinelWorkspaceAndRegion()
    {
        Assert.True(Stored().IsNewLogAnalyticsSiem());
        // Each change breaks exactly one condition: not connected, a SIEM type other than the
        // unset default, a workspace value that is not a resource ID, a blank region and an
        // unknown region.
        var cases = new List<Action<DbSubscriptionAdminInfoModel>>
        {
            s => s.SIEMConnected = false,
            s => s.SIEMType = "Splunk",
            s => s.SIEMID = "workspace-key",
            s => s.SIEMKeyLocation = "",
            s => s.SIEMKeyLocation = "moon-north",
        };
        foreach (var change in cases)
        {
            // A fresh record for each change keeps earlier changes from leaking into the next
            // case.
            var sub = Stored();
            change(sub);
            Assert.False(sub.IsNewLogAnalyticsSiem());
        }
    }

    [Fact]
    public void SubscriptionViewFromAStoredRecord()
    {
        var owners = new List<AADObjectModel> { new("o1", "Alice", "User") };
        var view = new SubscriptionAdminInfoModel(Stored(), owners);

        Assert.Equal(("tenant-1", "sub-1", "Enterprise", "Contoso", "westus"), (view.TenantID, view.SubscriptionID, view.PlanName, view.FriendlyName, view.KeyLocation));
        Assert.True(view.Exists && view.BYOK && view.CanUseOwnKeyVaults && view.IsActive);
        // The view holds the same owners list object, not a copy.
        Assert.Same(owners, view.Owners);
        Assert.Equal(string.Empty, view.MSPTenantID);
        // For a Log Analytics SIEM, SIEMKey is taken from SIEMKeyLocation.
        Assert.Equal("westeurope", view.SIEMKey);
        Assert.True(view.IsNewLogAnalyticsSiem());

        var legacy = Stored();
        legacy.SIEMID = "legacy-workspace-id";
        legacy.SupportType = 1;
        // The legacy record combines a non-resource SIEM ID with support type 1.
        var legacyView = new SubscriptionAdminInfoModel(legacy, owners);
        Assert.Equal(string.Empty, legacyView.SIEMKey);
        // The view's BYOK follows the own key vault rule, so it is false here even though the
        // stored BYOK flag is still true.
        Assert.False(legacyView.BYOK || legacyView.CanUseOwnKeyVaults);
    }

    [Theory]
    [InlineData("subscribed", true)]
    [InlineData("PendingFulfillmentStart", false)]
    public void SubscriptionViewFromASaaSSubscription(string status, bool active)
    {
        // With the triple-dollar raw string, single braces are literal JSON and only {{{status}}}
        // is interpolated.
        var saas = JsonSerializer.Deserialize<SaaSSubSubscription>($$$"""
            {"id":"saas-1","name":"Contoso","planId":"pro","saasSubscriptionStatus":"{{{status}}}",
             "purchaser":{"tenantId":"tenant-9","objectId":"obj-9","emailId":"buyer@contoso.com"}}
            """)!;
        // The second argument becomes the view's KeyLocation.
        var view = new SubscriptionAdminInfoModel(saas, "eastus");

        // The SaaS id becomes SubscriptionID, planId becomes PlanName, and the purchaser's
        // tenantId becomes TenantID.
        Assert.Equal(("tenant-9", "saas-1", "pro", "Contoso", "eastus"), (view.TenantID, view.SubscriptionID, view.PlanName, view.FriendlyName, view.KeyLocation));
        // Only the "subscribed" status gives an active view.
        Assert.Equal(active, view.IsActive);
        Assert.True(view.AzBilling);
        Assert.False(view.BYOK);
        // The single owner comes from the purchaser: objectId becomes the ID, the email becomes
        // the friendly name, and the type is "User".
        var owner = Assert.Single(view.Owners);
        Assert.Equal(("obj-9", "buyer@contoso.com", "User"), (owner.ObjectId, owner.FriendlyName, owner.ObjectType));
    }

    [Fact]
    public void HsmInventoryReportsPlatformStatesAndTheKeysToReplace()
    {
        var retirement = AppConstants.KeyVaultHsmPlatformOneRetirementDate;
        // Every entry shares the tenant, CA and false flag, so only kind, record ID, lookup
        // outcome, platform and expiry vary between cases.
        HsmPlatformInventoryEntry Entry(HsmPlatformInventoryKeyKind kind, string id, KeyVaultKeyLookupOutcome outcome, string platform, DateTimeOffset? expiry) =>
            new(kind, "tenant-1", "ca-1", id, false, outcome, platform, expiry);

        var outlives = Entry(HsmPlatformInventoryKeyKind.CertificateAuthority, "ca-a", KeyVaultKeyLookupOutcome.Found, "1", retirement.AddDays(30));
        var atRetirement = Entry(HsmPlatformInventoryKeyKind.CertificateAuthority, "ca-b", KeyVaultKeyLookupOutcome.Found, "1", retirement);
        var noExpiry = Entry(HsmPlatformInventoryKeyKind.CertificateAuthority, "ca-c", KeyVaultKeyLookupOutcome.Found, "1", null);
        var expiresBefore = Entry(HsmPlatformInventoryKeyKind.CertificateAuthority, "ca-d", KeyVaultKeyLookupOutcome.Found, "1", retirement.AddDays(-1));
        var newPlatform = Entry(HsmPlatformInventoryKeyKind.CertificateAuthority, "ca-e", KeyVaultKeyLookupOutcome.Found, "2", retirement.AddYears(1));
        var notReported = Entry(HsmPlatformInventoryKeyKind.OCSPResponder, "ocsp-a", KeyVaultKeyLookupOutcome.Found, " ", null);
        var denied = Entry(HsmPlatformInventoryKeyKind.OCSPResponder, "ocsp-b", KeyVaultKeyLookupOutcome.AccessDenied, "1", retirement.AddYears(1));

        // A found key reports its platform string. A blank platform reports "NotReported", and a
        // denied lookup reports the outcome name whatever its platform.
        Assert.Equal(["1", "1", "1", "1", "2", "NotReported", "AccessDenied"],
            new[] { outlives, atRetirement, noExpiry, expiresBefore, newPlatform, notReported, denied }.Select(e => e.GetPlatformState()));
        // Only found platform "1" keys that are not out of use before retirement need replacing:
        // expiring at retirement or later (ca-a, ca-b), or with no expiry (ca-c). ca-d expires a
        // day before, so it does not.
        Assert.Equal([true, true, true, false, false, false, false],
            new[] { outlives, atRetirement, noExpiry, expiresBefore, newPlatform, notReported, denied }.Select(e => e.NeedsReplacing()));

        // The input order is shuffled, and the summary still lists the replaceable keys as ca-a,
        // ca-b, ca-c.
        var summary = new HsmPlatformInventorySummary([denied, outlives, notReported, atRetirement, noExpiry, expiresBefore, newPlatform]);
        Assert.Equal(["ca-a", "ca-b", "ca-c"], summary.KeysToReplace.Select(e => e.RecordID));

        using var counts = JsonDocument.Parse(summary.GetCountsAsJson());
        var rows = counts.RootElement.EnumerateArray().Select(r =>
            $"{r.GetProperty("Kind").GetString()}/{r.GetProperty("PlatformState").GetString()}/{r.GetProperty("KeyCount").GetInt32()}/{r.GetProperty("OutOfUseBeforeRetirementCount").GetInt32()}/{r.GetProperty("WithoutCertificateCount").GetInt32()}");
        // Rows group by kind and platform state. CertificateAuthority/1 has 4 keys: ca-d is the
        // one out of use before retirement, and ca-c, with no expiry, is counted as without a
        // certificate. The NotReported OCSP key also has no expiry, so it counts 1 without a
        // certificate.
        Assert.Equal(["CertificateAuthority/1/4/1/1", "CertificateAuthority/2/1/0/0", "OCSPResponder/AccessDenied/1/0/0", "OCSPResponder/NotReported/1/0/1"], rows);
    }
}
