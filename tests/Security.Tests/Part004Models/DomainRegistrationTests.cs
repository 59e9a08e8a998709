using System.Security.Cryptography;
using System.Text;
using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part004Models;

public class DomainRegistrationTests
{
    private static DBDomainRegistration Registration(string domain = "*.Example.com") => new()
    {
        TenantID = "tenant-1",
        CAID = "ca-1",
        TemplateID = "template-1",
        Domain = domain,
        DomainID = DBDomainRegistration.CalculateDomainIdHash(domain, "ca-1"),
        CAFriendlyName = "Contoso CA",
        NotificationEmails = "a@contoso.com;b@contoso.com",
        DnsProvider = DnsProviderType.AzureDNS,
        DnsZoneId = "/subscriptions/s/resourceGroups/r/providers/Microsoft.Network/dnszones/example.com",
        DnsSecret = "client-secret",
    };

    [Fact]
    public void DomainIdHashAndDelegationIdsAreStableAndShareOneIdForAWildcardAndItsBase()
    {
        string hash = DBDomainRegistration.CalculateDomainIdHash("example.com", "ca-1");
        byte[] expected = SHA256.HashData(Encoding.ASCII.GetBytes("example.com:ca-1"));
        Assert.Equal(Convert.ToBase64String(expected), hash);
        Assert.Equal(44, hash.Length);

        string delegationId = DBDomainRegistration.GetDelegationId(hash);
        Assert.Equal(Convert.ToHexStringLower(expected.AsSpan(0, 16)), delegationId);
        Assert.True(DBDomainRegistration.IsValidDelegationId(delegationId));

        // The domain form normalizes first: wildcard, case, blanks and the trailing dot all give the base's id.
        Assert.Equal(delegationId, DBDomainRegistration.GetDelegationId("example.com", "ca-1"));
        Assert.Equal(delegationId, DBDomainRegistration.GetDelegationId(" *.Example.COM. ", "ca-1"));
        Assert.NotEqual(delegationId, DBDomainRegistration.GetDelegationId("example.com", "ca-2"));
    }

    [Fact]
    public void GetDelegationIdRefusesBlankBadOrShortDomainIds()
    {
        Assert.Throws<ArgumentException>(() => DBDomainRegistration.GetDelegationId(" "));
        Assert.Throws<ArgumentException>(() => DBDomainRegistration.GetDelegationId("not base64!"));
        Assert.Throws<ArgumentException>(() => DBDomainRegistration.GetDelegationId(Convert.ToBase64String(new byte[15])));
    }

    [Theory]
    [InlineData("0123456789abcdef0123456789abcdef", true)]
    [InlineData("0123456789ABCDEF0123456789ABCDEF", false)]
    [InlineData("01234567-89ab-cdef-0123-456789abcdef", false)]
    public void IsValidDelegationIdAcceptsOnly32LowerCaseHexCharacters(string value, bool valid)
    {
        Assert.Equal(valid, DBDomainRegistration.IsValidDelegationId(value));
    }

    [Theory]
    [InlineData("  *.Sub.Example.com. ", "sub.example.com")]
    [InlineData("Sub.Example.com", "*.sub.example.com")]
    public void ChallengeCounterpartSwitchesBetweenWildcardAndBase(string domain, string counterpart)
    {
        Assert.Equal(counterpart, DBDomainRegistration.GetChallengeCounterpartDomain(domain));
    }

    [Fact]
    public void DnsCredentialsAreBuiltOnlyFromAProviderAndValidColumns()
    {
        var registration = Registration();
        var credentials = registration.GetDnsCredentials();
        Assert.NotNull(credentials);
        Assert.Equal(DnsProviderType.AzureDNS, credentials.Provider);
        Assert.Equal("tenant-1", credentials.TenantID);
        Assert.Equal(registration.DnsZoneId, credentials.ZoneId);
        Assert.Equal("client-secret", credentials.Secret);
        Assert.Equal("*.Example.com", credentials.Domain);

        // An empty secret passes (requireSecretForProvider: false); a delegation id in the form GetDelegationId gives passes.
        registration.DnsSecret = string.Empty;
        registration.CnameDelegationId = DBDomainRegistration.GetDelegationId("example.com", "ca-1");
        registration.DelegationRecordZone = "acme.contoso.net";
        Assert.NotNull(registration.GetDnsCredentials());

        var noProvider = Registration();
        noProvider.DnsProvider = null;
        Assert.Null(noProvider.GetDnsCredentials());
        var legacyId = Registration();
        legacyId.CnameDelegationId = Guid.NewGuid().ToString();
        Assert.Null(legacyId.GetDnsCredentials());
    }

    [Fact]
    public void DomainInformationFromARegistrationSplitsAclsAndEmailsAndHidesTheSecret()
    {
        var registration = Registration();
        var acls = new List<DBDomainsACLs>
        {
            new(new AADObjectModel("o1", "Owners", "Group"), registration, "Owner"),
            new(new AADObjectModel("r1", "Alice", "User"), registration, "Requester"),
            new(new AADObjectModel("r2", "Bob", "User"), registration, "Requester Only"),
            new(new AADObjectModel("x1", "Eve", "User"), registration, "owner"),
        };

        var info = new DomainInformationModel(registration, acls, isOwner: true, isReq: false);

        Assert.Equal(["o1"], info.DomainOwners.Select(o => o.ObjectId));
        Assert.Equal(["r1"], info.Requesters.Select(o => o.ObjectId));
        Assert.Equal(["r2"], info.RequestersOnly.Select(o => o.ObjectId));
        Assert.Equal(["a@contoso.com", "b@contoso.com"], info.NotificationEmails);
        Assert.NotNull(info.DnsChallengeCredentials);
        Assert.Equal(string.Empty, info.DnsChallengeCredentials.Secret);
        Assert.Equal("client-secret", registration.DnsSecret);

        // Back to a stored row: e-mails joined again and the id derived from domain and CA when none is given.
        var stored = new DBDomainRegistration(info, "tenant-1", " ");
        Assert.Equal("a@contoso.com;b@contoso.com", stored.NotificationEmails);
        Assert.Equal(DomainInformationModel.CalculateDomainIdHash("*.Example.com", "ca-1"), stored.DomainID);
    }
}
