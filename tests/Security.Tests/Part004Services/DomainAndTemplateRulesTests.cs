/*
 * Pins the rules for who counts as owner or requester of a domain, which certificate templates
 * take part in wildcard domain ownership, the wildcard zone arithmetic, and the EKU defaults
 * chosen for each template type. Each test builds plain models in memory and calls the static
 * services directly, so no store and no order of calls is involved. The theories put inputs and
 * expected results side by side, one row per case.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;

namespace Security.Tests.Part004Services;

public class DomainAndTemplateRulesTests
{
    [Fact]
    public void DomainOwnerAndRequesterByUserOrGroup()
    {
        List<DBDomainsACLs> acls = [
            new() { ObjectId = "owner-group", ACLTYPE = "Owner" },
            new() { ObjectId = "requester-user", ACLTYPE = "Requester" },
            new() { ObjectId = "only-user", ACLTYPE = "Requester Only" },
        ];

        // Ownership holds when any of the caller's IDs matches an Owner entry, and the extra
        // unmatched ID does not matter. A null ACL list gives false instead of throwing.
        Assert.True(DomainAclService.UserIsDomainOwner(acls, ["user", "owner-group"]));
        Assert.False(DomainAclService.UserIsDomainOwner(acls, ["requester-user"]));
        Assert.False(DomainAclService.UserIsDomainOwner(null!, ["owner-group"]));
        // With false, a Requester entry counts but a Requester Only entry does not. With true, the
        // Requester Only entry counts. An Owner entry is not taken as a requester, and null IDs
        // give false.
        Assert.True(DomainAclService.UserIsDomainRequester(acls, ["requester-user"], false));
        Assert.False(DomainAclService.UserIsDomainRequester(acls, ["owner-group"], true));
        Assert.False(DomainAclService.UserIsDomainRequester(acls, ["only-user"], false));
        Assert.True(DomainAclService.UserIsDomainRequester(acls, ["only-user"], true));
        Assert.False(DomainAclService.UserIsDomainRequester(acls, null!, true));
    }

    [Theory]
    // type, name, wildcard certificates, ownership flag, supports, allows, ownership only
    [InlineData("SSL Template", "Web", false, true, true, true, true)]
    [InlineData("SSL Template", "Web", true, true, true, true, false)]
    [InlineData("SSL Template", "Web", true, false, true, true, false)]
    [InlineData("Public CA Template", "GlobalSign MSSL CA", true, true, true, true, true)]
    [InlineData("Public CA Template", "Let's Encrypt", false, true, false, false, false)]
    [InlineData("SCEP Template", "Web", false, true, false, false, false)]
    public void WildcardDomainOwnershipTemplateRules(string type, string name, bool wildcards, bool ownership, bool supports, bool allows, bool ownershipOnly)
    {
        var template = new DBCATemplates { CATemplateType = type, TemplateName = name, AllowWildCardDomains = wildcards, AllowWildcardDomainOwnership = ownership };

        // Support depends on type and name: the SSL type with this name supports it, the public
        // type supports it only for the first CA name, and SCEP does not. Rows 1 and 2 differ only
        // in the wildcard flag, which turns ownership-only off for the SSL template. Row 3 shows
        // the SSL template still allows ownership with its ownership flag off.
        Assert.Equal(supports, WildcardDomainOwnershipService.TemplateSupportsWildcardDomainOwnership(type, name));
        Assert.Equal(allows, WildcardDomainOwnershipService.TemplateAllowsWildcardDomainOwnership(template));
        Assert.Equal(ownershipOnly, WildcardDomainOwnershipService.TemplateIsOwnershipOnly(template));
    }

    [Fact]
    public void WildcardZoneMaths()
    {
        // A zone is a name starting with an asterisk label. Its suffix keeps the leading dot, so a
        // match needs a label boundary, which is why badexample.com falls outside *.example.com.
        Assert.True(WildcardDomainOwnershipService.IsZone("*.example.com"));
        Assert.False(WildcardDomainOwnershipService.IsZone("example.com"));
        Assert.Equal(".example.com", WildcardDomainOwnershipService.GetZoneSuffix("*.example.com"));
        Assert.Throws<ArgumentException>(() => WildcardDomainOwnershipService.GetZoneSuffix("example.com"));
        // *.com, with one label after the asterisk, counts as covering a top-level domain;
        // *.co.uk, with two, does not.
        Assert.True(WildcardDomainOwnershipService.ZoneCoversATopLevelDomain("*.com"));
        Assert.False(WildcardDomainOwnershipService.ZoneCoversATopLevelDomain("*.co.uk"));
        // Matching ignores case, accepts any depth below the zone and counts the zone itself as
        // inside. It returns false rather than throwing when the second argument is not a zone.
        Assert.True(WildcardDomainOwnershipService.NameIsInsideZone("A.B.Example.com", "*.example.com"));
        Assert.True(WildcardDomainOwnershipService.NameIsInsideZone("*.example.com", "*.example.com"));
        Assert.False(WildcardDomainOwnershipService.NameIsInsideZone("badexample.com", "*.example.com"));
        Assert.False(WildcardDomainOwnershipService.NameIsInsideZone("a.example.com", "example.com"));
    }

    [Theory]
    [InlineData("SSL Template", "", new[] { "1.3.6.1.5.5.7.3.1", "1.3.6.1.5.5.7.3.2", "1.3.6.1.5.5.7.3.3" })]
    [InlineData("SSL Template", "RootCA", new[] { "1.3.6.1.5.5.7.3.1", "1.3.6.1.5.5.7.3.2", "1.3.6.1.5.5.7.3.3", "1.3.6.1.4.1.311.20.2.2", "1.3.6.1.5.2.3.5" })]
    [InlineData("Smart Card Template", "", new[] { "1.3.6.1.5.5.7.3.2", "1.3.6.1.5.5.7.3.3", "1.3.6.1.4.1.311.20.2.2", "1.3.6.1.5.2.3.5" })]
    [InlineData("SCEP Template", "", new[] { "1.3.6.1.5.5.7.3.1", "1.3.6.1.5.5.7.3.2", "1.3.6.1.5.5.7.3.3", "1.3.6.1.5.2.3.5" })]
    [InlineData("Subordinate CA Template", "", new[] { "1.3.6.1.5.5.7.3.1", "1.3.6.1.5.5.7.3.2", "1.3.6.1.5.5.7.3.3", "1.3.6.1.4.1.311.20.2.2", "1.3.6.1.5.2.3.5" })]
    public void EKUsSelectedPerTemplateTypeAndForARootCA(string templateType, string caType, string[] selected)
    {
        var template = new CACertTemplateReqModel { CATemplateType = templateType, EKUs = ELDETRAConstants.AVAILABLEEKUS };
        // Only AnyEKU starts out selected, so the test sees the reset clear it as well as set the
        // defaults for the type.
        template.EKUs.ForEach(eku => eku.Selected = eku.Oid == ELDETRAConstants.AnyEKU.Oid);

        ObjectModificationStaticService.ResetCAReqEKUsToTemplateTypeDefaults(template, caType);

        // AnyEKU's OID is in the checked set but in no expected row, so every row also asserts
        // that it ends up unselected. EKUs outside this set are ignored, and both sides are
        // sorted, so order does not matter.
        string[] checkedOids = ["1.3.6.1.5.5.7.3.1", "1.3.6.1.5.5.7.3.2", "1.3.6.1.5.5.7.3.3", "1.3.6.1.4.1.311.20.2.2", "1.3.6.1.5.2.3.5", "2.5.29.37.0"];
        Assert.Equal(selected.Order(StringComparer.Ordinal), template.EKUs.Where(eku => eku.Selected && checkedOids.Contains(eku.Oid)).Select(eku => eku.Oid).Order(StringComparer.Ordinal));
    }

    [Fact]
    public void SetEKUsForSmartCardKeepsUnlistedSelectionAndClearsServerAuth()
    {
        // The custom OID is not among the defaults and stays selected. The server-authentication
        // EKU, selected beforehand, is cleared for the smart card type.
        var template = new CACertTemplateReqModel { CATemplateType = "Smart Card Template", EKUs = [new(ELDETRAConstants.SERVERAUTHENTICATIONEKU, true), new(new EKUModel("1.2.3.4", "Custom"), true)] };

        ObjectModificationStaticService.SetCAReqEKUs(template);

        Assert.False(template.EKUs[0].Selected);
        Assert.True(template.EKUs[1].Selected);
    }
}
