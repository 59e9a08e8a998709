/*
 * Checks how CA template records are built and carried between their forms. These include a
 * template created from a CA and a request, a details model read from a stored template and
 * written back as an update, SCEP hashing defaults, public CA templates and copies. It also covers
 * EST support, the issuance policy EKU list, and subject parts for a CA and its local workers. A
 * stored template is used both as input to the details model and as the base for the update
 * constructor, so the tests show which fields come from the stored record, which from the edited
 * details and which from the CA.
 */
using System.Text.Json;
using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part004Models;

public class TemplateAndCATests
{
    /// <summary>
    /// The key type and hashing are set to non-default values so tests can see templates take them
    /// from the CA.
    /// </summary>
    private static DBCAModel CA(string name = "Contoso CA") =>
        new("ca-1", "tenant-1", "sub-1", name) { CAKeyType = "RSA 2048", CAHashing = "SHA384" };

    /// <summary>
    /// Two of the three key usages are selected. Only server and client authentication are selected
    /// from the available EKUs, and one custom EKU is selected, so the stored strings show what
    /// selection keeps.
    /// </summary>
    private static CACertTemplateReqModel Request(string type) => new()
    {
        CATemplateType = type,
        CATemplateName = "Web",
        AllowWildcardDomainOwnership = true,
        KeyUsage = [new(true, "Digital Signature"), new(false, "Key Agreement"), new(true, "Key Encipherment")],
        EKUs = ELDETRAConstants.AVAILABLEEKUS.Select(e => new EKUModel(e, e.Oid == ELDETRAConstants.SERVERAUTHENTICATIONEKU.Oid || e.Oid == ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid)).ToList(),
        CustomEKUs = [new EKUModel("1.2.3.4", "Custom") { Selected = true }],
        MaxCertLifeDays = 397,
        DomainRestrictions = "Allow Specific Domains",
        SCEPChallengeLength = 24,
    };

    [Fact]
    public void CreatedTemplateKeepsSelectedValuesAndTakesKeysFromTheCA()
    {
        var template = new DBCATemplates(CA(), Request("SSL Template"));

        // Only selected key usages are joined with commas, in list order.
        Assert.Equal("Digital Signature,Key Encipherment", template.KeyUsage);
        // Only the OIDs of selected EKUs are kept, in the order of the available list.
        Assert.Equal("1.3.6.1.5.5.7.3.1,1.3.6.1.5.5.7.3.2", template.EKUs);
        Assert.True(template.AllowWildcardDomainOwnership);
        Assert.Equal(("RSA 2048", "SHA384"), (template.CAKeyType, template.CAHashing));
        // Custom EKUs are stored as a JSON list.
        Assert.Equal("1.2.3.4", JsonSerializer.Deserialize<List<EKUModel>>(template.ExtraEKUs)!.Single().Oid);
        // Even an SSL template gets the default SCEP hash list, stored as JSON APIResultModel
        // entries whose Message holds the algorithm name.
        Assert.Equal(["SHA256", "SHA384", "SHA512"], JsonSerializer.Deserialize<List<APIResultModel>>(template.SCEPHashingAllowed)!.Select(a => a.Message));

        var scepRequest = Request("SCEP Template");
        scepRequest.CustomEKUs = null;
        var scep = new DBCATemplates(CA(), scepRequest);
        // A SCEP template has wildcard ownership off even though the request asked for it.
        Assert.False(scep.AllowWildcardDomainOwnership);
        // Null custom EKUs are stored as an empty string, not as an empty JSON list.
        Assert.Equal(string.Empty, scep.ExtraEKUs);
    }

    [Fact]
    public void TemplateDetailsReadAStoredTemplateAndTheUpdateWritesItBack()
    {
        var stored = new DBCATemplates(CA(), Request("SSL Template"));
        var acls = new List<DBCATemplateApproversandRequesters>
        {
            new(new AADObjectModel("a1", "Admins", "Group"), stored, "Approver"),
            new(new AADObjectModel("r1", "Alice", "User"), stored, "Requester"),
        };
        // ACL entries are split by their role string into approvers and requesters.
        var details = new TemplateDetailsModel(stored, acls, null!, "Contoso CA", [], [], []);

        Assert.Equal(["a1"], details.Approvers.Select(a => a.ObjectId));
        Assert.Equal(["r1"], details.ApprovedAADRequesters.Select(a => a.ObjectId));
        // The comma-joined EKU string is split back into an OID list.
        Assert.Equal([ELDETRAConstants.SERVERAUTHENTICATIONEKU.Oid, ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid], details.EKUs);
        // A new SSL template stored no SAN types, so DNS and IP Address are allowed.
        Assert.Equal(["DNS", "IP Address"], details.SSLCASubjectAltTypes.Where(t => t.Success).Select(t => t.Message));

        // These edits enable Email and disable IP Address, null the wildcard flag, empty the
        // custom EKUs and shorten the lifetime, so the update can be seen applying some changes
        // and ignoring others.
        details.SSLCASubjectAltTypes.Single(t => t.Message == "Email").Success = true;
        details.SSLCASubjectAltTypes.Single(t => t.Message == "IP Address").Success = false;
        details.AllowWildcardDomainOwnership = null;
        details.CustomEKUs = [];
        details.MaxCertLifeDays = 90;
        var mainCA = CA();
        mainCA.CAHashing = "SHA512";
        var updated = new DBCATemplates(stored, details, mainCA);

        // Allowed SAN types are stored as a comma list of codes, which read back as DNS and Email.
        Assert.Equal("2,1", updated.AllowedSubjectAltTypes);
        Assert.Equal(["DNS", "Email"], new TemplateDetailsModel(updated, "Contoso CA", [], []).SSLCASubjectAltTypes.Where(t => t.Success).Select(t => t.Message));
        // TemplateID, KeyUsage and EKUs stay as stored, MaxCertLifeDays comes from the details,
        // and CAHashing comes from the main CA passed in (SHA512).
        Assert.Equal((stored.TemplateID, stored.KeyUsage, stored.EKUs, 90, "SHA512"), (updated.TemplateID, updated.KeyUsage, updated.EKUs, updated.MaxCertLifeDays, updated.CAHashing));
        // A null wildcard flag in the details keeps the stored value instead of clearing it.
        Assert.True(updated.AllowWildcardDomainOwnership);
        Assert.Equal(string.Empty, updated.ExtraEKUs);
    }

    [Fact]
    public void ScepTemplateDetailsAddSha1WithoutChangingTheSharedDefaults()
    {
        // Blanking both SCEP lists makes the details model fall back to defaults.
        var stored = new DBCATemplates(CA(), Request("SCEP Template")) { SCEPHashingAllowed = "", SCEPEncryptionAllowed = "" };

        var details = new TemplateDetailsModel(stored, "Contoso CA", [], []);
        var updated = new DBCATemplates(stored, details, CA());

        // The details list the three defaults and then append SHA1, which is left unselected.
        Assert.Equal(["SHA256", "SHA384", "SHA512", "SHA1"], details.SCEPHashingAllowed.Select(a => a.Message));
        Assert.False(details.SCEPHashingAllowed.Last().Success);
        Assert.Equal(3, ELDETRAConstants.DefaultHashingAlgorithms.Count);
        // The shared default list and a fresh details model still have three entries, so adding
        // SHA1 did not change the shared list.
        Assert.Equal(3, new TemplateDetailsModel().SCEPHashingAllowed.Count);
        Assert.Contains("\"SHA1\"", updated.SCEPHashingAllowed);
        // A blank encryption list is written back as the serialized default encryption algorithms.
        Assert.Equal(JsonSerializer.Serialize(ELDETRAConstants.DefaultEncryptionAlgorithms), updated.SCEPEncryptionAllowed);
        Assert.Equal(24, updated.SCEPChallengeLength);
    }

    [Fact]
    public void PublicCATemplatesTakeRestrictionAndProfileOnlyForLetsEncryptAndCopiesKeepEveryField()
    {
        // The profile has spaces around it so the test can see it trimmed.
        var request = new PublicCATemplateRequestModel { DomainRestrictions = "Allow All Domains", Profile = " tlsserver " };
        var letsEncryptCA = CA("Let's Encrypt CA");
        letsEncryptCA.CAKeyType = "";
        // The CA's name marks it as Let's Encrypt, which lets the request's restriction and
        // profile through.
        var letsEncrypt = new DBCATemplates(letsEncryptCA, request);
        // A blank CA key type gives "RSA 4096" on the public template.
        Assert.Equal(("Public CA Template", "Allow All Domains", "tlsserver", "RSA 4096"),
            (letsEncrypt.CATemplateType, letsEncrypt.DomainRestrictions, letsEncrypt.LetsEncryptProfile, letsEncrypt.CAKeyType));

        var other = new DBCATemplates(CA("GlobalSign"), request);
        // For another public CA, the restriction is forced to specific domains and the profile is
        // empty.
        Assert.Equal(("Allow Specific Domains", ""), (other.DomainRestrictions, other.LetsEncryptProfile));
        request.DomainRestrictions = "Allow Every Domain";
        // An unrecognised restriction value falls back to "Allow Specific Domains" even for Let's
        // Encrypt.
        Assert.Equal("Allow Specific Domains", new DBCATemplates(CA("Let's Encrypt CA"), request).DomainRestrictions);

        var source = new DBCATemplates(CA(), Request("SCEP Template")) { ACMEBypassDomainOwnership = true, AllowedSubjectAltTypes = "2" };
        // The copy serializes identically, including the two fields set away from their defaults.
        Assert.Equal(JsonSerializer.Serialize(source), JsonSerializer.Serialize(new DBCATemplates(source)));
    }

    [Fact]
    public void SupportsESTEnrollmentWhenAnyTemplateIsSSL()
    {
        // EST is supported when at least one template is SSL, and not for an empty list.
        Assert.True(TemplateDetailsModel.SupportsESTEnrollment([new() { CATemplateType = "SCEP Template" }, new() { CATemplateType = "SSL Template" }]));
        Assert.False(TemplateDetailsModel.SupportsESTEnrollment([new() { CATemplateType = "SCEP Template" }]));
        Assert.False(TemplateDetailsModel.SupportsESTEnrollment([]));
    }

    [Fact]
    public void IssuancePolicyEKUsExpandAnyFallBackToDefaultsAndKeepKnownOnesFirst()
    {
        // Builds a bare template from an EKU string and a custom EKU JSON string, then returns the
        // policy OIDs joined with commas.
        string Oids(string ekus, string extra = "") =>
            string.Join(",", SSLCAIssuancePolicy.GetDbEKUs(new DBCATemplates { EKUs = ekus, ExtraEKUs = extra }).Select(e => e.Oid));
        var all = ELDETRAConstants.AVAILABLEEKUS.Select(e => e.Oid).ToList();

        // The any-EKU OID expands to every available EKU, in list order.
        Assert.Equal(string.Join(",", all), Oids(ELDETRAConstants.AnyEKU.Oid));
        // An empty EKU string gives the available list without the any-EKU OID and the Kerberos
        // KDC OID.
        Assert.Equal(string.Join(",", all.Where(o => o != "2.5.29.37.0" && o != "1.3.6.1.5.2.3.5")), Oids(""));
        string extra = JsonSerializer.Serialize(new List<EKUModel> { new("1.3.6.1.5.5.7.3.2", "Mine"), new("1.2.3.4", "Custom") });
        // Known OIDs come first in available-list order, so server before client although stored
        // reversed. The custom entry repeating client authentication adds nothing, and the new OID
        // follows.
        Assert.Equal("1.3.6.1.5.5.7.3.1,1.3.6.1.5.5.7.3.2,1.2.3.4", Oids("1.3.6.1.5.5.7.3.2,1.3.6.1.5.5.7.3.1", extra));
    }

    [Fact]
    public void WorkersBuildSubjectPartsWithPrefixesAndCopiesKeepThem()
    {
        // OU and CN arrive already prefixed and spaced, so the worker can be seen handling both
        // bare and prefixed values.
        var request = new CACreateRequestModel
        {
            CAFriendlyName = "Contoso Root",
            CAType = "PrivateCA",
            CATier = "RootCA",
            CALocation = "westus",
            CAKeyType = "RSA 4096",
            CAHashing = "SHA256",
            CALifeTime = 10,
            CAIssuerInformation = new CAIssuerInformationModel
            {
                Organization = "Contoso",
                OrganizationUnit = "ou = IT",
                Locality = "Seattle",
                State = "WA",
                CountryCode = "US",
                CommonName = "CN = Contoso Root",
                SubjectAltNames = [new("ca.contoso.com")],
            },
        };
        var ca = new DBCAModel(request, new UserInfoFromClaimsModel { TenantId = "tenant-1" }, new DbSubscriptionAdminInfoModel { SubscriptionID = "sub-1" });
        // A new CA gets a fresh GUID as its ID, with the tenant from the claims and the
        // subscription from the subscription record.
        Assert.True(Guid.TryParse(ca.CAID, out _));
        Assert.Equal(("tenant-1", "sub-1", "Contoso Root", 10), (ca.TenantID, ca.SubID, ca.CAFriendlyName, ca.CALifeTime));

        var worker = new DBCALocalWorkerModel(ca, request);
        // Bare values get O=, L=, ST=, C= and CN= prefixes. "ou = IT" is kept exactly as given,
        // while "CN = Contoso Root" becomes "CN=Contoso Root".
        Assert.Equal(("O=Contoso", "ou = IT", "L=Seattle", "ST=WA", "C=US", "CN=Contoso Root"),
            (worker.Organization, worker.OrganizationUnit, worker.Locale, worker.State, worker.CountryCode, worker.CommonName));
        // The expiry year is this UTC year plus the CA lifetime of 10 years.
        Assert.Equal(("westus", ca.CAID, DateTime.UtcNow.Year + 10), (worker.CALocation, worker.CAID, worker.ExpiryDate!.Value.Year));
        Assert.Contains("ca.contoso.com", worker.SubjectAltNames);

        var copy = new DBCALocalWorkerModel(worker);
        // Copying a worker does not add a second prefix to values that already carry one.
        Assert.Equal(("O=Contoso", "ou = IT", "L=Seattle", "ST=WA", "C=US", "CN=Contoso Root"),
            (copy.Organization, copy.OrganizationUnit, copy.Locale, copy.State, copy.CountryCode, copy.CommonName));

        // A secondary location takes its name, region, country, state and locality from the
        // secondary request, and the organization from the original request.
        var secondary = new DBCALocalWorkerModel(ca, request, new SecondaryCALocationsRequestModel("Contoso EU", "westeurope", "c = DE", "ST=Berlin", "Berlin"));
        // "c = DE" is kept as given, "ST=Berlin" is not prefixed twice, the bare locality gains
        // L=, and the CN comes from the secondary name.
        Assert.Equal(("O=Contoso", "c = DE", "L=Berlin", "ST=Berlin", "CN=Contoso EU", "westeurope"),
            (secondary.Organization, secondary.CountryCode, secondary.Locale, secondary.State, secondary.CommonName, secondary.CALocation));
    }
}
