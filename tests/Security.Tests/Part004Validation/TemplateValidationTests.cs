/*
 * Checks the validator for full template details, public CA templates and MDM connections.
 * Template, Public and Connection each build one valid object, let a lambda change a single field
 * and return the validator's message, so each assertion shows which check catches which fault. A
 * null anywhere in a nested list or model yields a generic "incomplete" error. A principal not
 * named by a GUID, a bad domain or an unsupported provider each get a specific code. Domain names
 * are held to DNS label rules and length limits through the allowed-domain lists.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part004Validation;

public class TemplateValidationTests
{
    private const string CAID = "0f8fad5b-d9cb-469f-a165-70867728950e";
    private const string TemplateID = "16fd2706-8baf-433b-82eb-8c7fada847da";
    private const string GroupID = "886313e1-3b8a-5372-9b90-0c9aee199e5d";

    private static MDMConnectionDetails Jamf() => new() { ProviderURL = "https://contoso.jamfcloud.com", ClientID = "client", ClientSecret = "secret", WhitelistedDevices = [new("C02XL0GJJGH5")] };

    /// <summary>
    /// Builds a template that passes, applies one change and returns the message; the IDNA "xn--"
    /// label in the allowed domains passes as an ordinary DNS label.
    /// </summary>
    private static string Template(Action<TemplateDetailsModel> change)
    {
        var template = new TemplateDetailsModel
        {
            CAID = CAID,
            TemplateID = TemplateID,
            CATemplateType = "SCEP Template",
            MaxCertLifeDays = 365,
            DomainRestrictions = "Allow Specific Domains",
            AllowedDomains = [new(true, "*.contoso.com"), new(true, "xn--bcher-kva.example")],
            Approvers = [new AADObjectModel(GroupID, "PKI Admins", "Group")],
            ApprovedAADRequesters = [new AADObjectModel(GroupID, "Laptops", "Application")],
            MdmConnections = [Jamf()],
            SCEPSelfServiceProfiles = [new SelfServiceProfileModel { Acls = [new DBSelfServiceAcls { ObjectID = GroupID, ObjectType = "User" }] }],
        };
        change(template);
        return ELDETRAObjectValidatorService.ValidateMSPTemplateDetails(template).Message;
    }

    [Fact]
    public void TemplateDetailsAreCompleteNamedByIDAndValid()
    {
        const string incomplete = "Error [E1828]: The template is incomplete";
        const string byName = "Error [E1835]: Every user, group or application must be named by its object ID";

        Assert.Equal("Success", Template(_ => { }));
        Assert.Equal("Error [E1825]: The template is missing", ELDETRAObjectValidatorService.ValidateMSPTemplateDetails(null!).Message);
        Assert.Equal("Error [E1710]: Invalid template ID", Template(t => t.TemplateID = "new"));
        // CustomEKUs is left at its default in the base template, yet setting it to null makes the
        // template incomplete, so every list must be non-null even when unused; a null element
        // inside a list counts the same.
        Assert.Equal(incomplete, Template(t => t.CustomEKUs = null!));
        Assert.Equal(incomplete, Template(t => t.Approvers.Add(null!)));
        // The nested lists of self-service profiles, down to guest profile ACLs, are checked as
        // well, and so are the fields of each embedded MDM connection.
        Assert.Equal(incomplete, Template(t => t.SCEPSelfServiceProfiles[0].Sans = null!));
        Assert.Equal(incomplete, Template(t => t.SCEPSelfServiceProfiles[0].GuestProfiles = [new SelfServiceGuestModel { Acls = [null!] }]));
        Assert.Equal(incomplete, Template(t => t.MdmConnections[0].ClientID = null!));
        Assert.Equal(incomplete, Template(t => t.MdmConnections[0].WhitelistedDevices = null!));
        Assert.Equal(byName, Template(t => t.Approvers[0] = new AADObjectModel("PKI Admins", "PKI Admins", "Group")));
        // A valid GUID with the object type "Device" fails with the same E1835, so the type is
        // checked along with the ID.
        Assert.Equal(byName, Template(t => t.ApprovedAADRequesters[0].ObjectType = "Device"));
        Assert.Equal(byName, Template(t => t.SCEPSelfServiceProfiles[0].Acls[0].ObjectID = "alice@contoso.com"));
        Assert.Equal("Error [E1841]: Invalid e-mail preference", Template(t => t.CAEmailPreference = (CAEmailPreferenceEnum)3));
        Assert.Equal("Error [E1837]: The maximum certificate lifetime must be at least one day", Template(t => t.MaxCertLifeDays = 0));
        // Only known restriction strings pass; the base template's "Allow Specific Domains" is one
        // of them.
        Assert.Equal("Error [E1838]: Invalid domain restriction", Template(t => t.DomainRestrictions = "allow all domains"));
        Assert.Equal("Error [E1840]: Invalid subject alternative name type: UPN", Template(t => t.SSLCASubjectAltTypes.Add(new(true, "UPN"))));
        // Provider is checked in embedded connections too, with the same code as the standalone
        // connection validator.
        Assert.Equal("Error [E1831]: Only Jamf Pro connections are supported", Template(t => t.MdmConnections[0].Provider = "Intune"));
    }

    /// <summary>
    /// Accepted names have at least two labels of letters, digits and inner hyphens, with at most
    /// one leading "*."; empty labels and hyphens at either end of a label fail.
    /// </summary>
    [Theory]
    [InlineData("contoso.com", true)]
    [InlineData("*.contoso.com", true)]
    [InlineData("a-b.c0ntoso.co.uk", true)]
    [InlineData("contoso", false)]
    [InlineData("*.*.contoso.com", false)]
    [InlineData("-contoso.com", false)]
    [InlineData("contoso-.com", false)]
    [InlineData("contoso..com", false)]
    [InlineData(null, false)]
    public void AllowedDomainsAreDnsNamesWithAnOptionalWildcard(string? domain, bool accepted)
    {
        // The rejected domain is echoed into the message; concatenating null adds nothing, so the
        // null case expects the message ending in ": ".
        Assert.Equal(accepted ? "Success" : "Error [E1839]: Invalid domain: " + domain, Template(t => t.AllowedDomains = [new(true, domain!)]));
    }

    [Fact]
    public void DomainLabelsAndNamesHaveLengthLimits()
    {
        var label63 = new string('a', 63);
        // 63 characters is the label limit, and 3 × 63 + 61 + 3 dots = 253 characters is the
        // longest name that passes; one more character, or a 64-character label, fails.
        var name253 = string.Join('.', label63, label63, label63, new string('b', 61));

        Assert.Equal("Success", Template(t => t.AllowedDomains = [new(true, name253)]));
        Assert.StartsWith("Error [E1839]", Template(t => t.AllowedDomains = [new(true, name253 + "b")]));
        Assert.StartsWith("Error [E1839]", Template(t => t.AllowedDomains = [new(true, label63 + "a.com")]));
    }

    [Fact]
    public void PublicCATemplatesAreCompleteNamedByIDAndValid()
    {
        string Public(Action<PublicCATemplateDetails> change)
        {
            var template = new PublicCATemplateDetails
            {
                CAID = CAID,
                MaxCertLifeDays = 90,
                AllowedDomains = [new PublicDomainResponseInfo { DomainName = "contoso.com" }],
                TemplateAllowedDomains = [new APIResultModel(true, "*.contoso.com")],
                Approvers = [new AADObjectModel(GroupID, "PKI Admins", "Group")],
            };
            change(template);
            return ELDETRAObjectValidatorService.ValidateMSPPublicCATemplateDetails(template).Message;
        }

        Assert.Equal("Success", Public(_ => { }));
        Assert.Equal("Error [E1826]: The public CA template is missing", ELDETRAObjectValidatorService.ValidateMSPPublicCATemplateDetails(null!).Message);
        Assert.Equal("Error [E1676]: Invalid CA ID", Public(t => t.CAID = ""));
        Assert.Equal("Error [E1829]: The public CA template is incomplete", Public(t => t.TemplateAllowedDomains.Add(null!)));
        // The base object never sets ApprovedAADRequesters, yet Add works on it below, so its
        // default is a non-null list; null makes the template incomplete.
        Assert.Equal("Error [E1829]: The public CA template is incomplete", Public(t => t.ApprovedAADRequesters = null!));
        // Lowercase "user" fails as an object type, while "User" passes in the template's ACLs
        // above.
        Assert.Equal("Error [E1836]: Every user, group or application must be named by its object ID", Public(t => t.ApprovedAADRequesters.Add(new AADObjectModel(GroupID, "Bob", "user"))));
        Assert.Equal("Error [E1837]: The maximum certificate lifetime must be at least one day", Public(t => t.MaxCertLifeDays = -90));
        // DomainRestrictions is unset in the base object and that passes, but an empty string does
        // not.
        Assert.Equal("Error [E1838]: Invalid domain restriction", Public(t => t.DomainRestrictions = ""));
        Assert.Equal("Error [E1839]: Invalid domain: contoso", Public(t => t.AllowedDomains[0].DomainName = "contoso"));
        // Template domains are read from the Message of each result; a URL with a scheme is not a
        // domain.
        Assert.Equal("Error [E1839]: Invalid domain: https://contoso.com", Public(t => t.TemplateAllowedDomains[0].Message = "https://contoso.com"));
    }

    [Fact]
    public void MDMConnectionsAreCompleteValidAndJamf()
    {
        string Connection(Action<MDMConnectionDetails> change)
        {
            var connection = Jamf();
            change(connection);
            return ELDETRAObjectValidatorService.ValidateMSPMDMConnection(connection).Message;
        }

        Assert.Equal("Success", Connection(_ => { }));
        Assert.Equal("Error [E1827]: The MDM connection is missing", ELDETRAObjectValidatorService.ValidateMSPMDMConnection(null!).Message);
        Assert.Equal("Error [E1830]: The MDM connection is incomplete", Connection(c => c.ClientSecret = null!));
        Assert.Equal("Error [E1830]: The MDM connection is incomplete", Connection(c => c.WhitelistedDevices.Add(null!)));
        // Without a scheme the address fails as a URL at all, with E1842.
        Assert.Equal("Error [E1842]: Invalid MDM provider URL", Connection(c => c.ProviderURL = "contoso.jamfcloud.com"));
        Assert.Equal("Error [E1843]: Every allowed device needs a serial number", Connection(c => c.WhitelistedDevices.Add(new(" "))));
        // Jamf() never sets Provider and passes, so its default is the accepted value; a lowercase
        // spelling fails.
        Assert.Equal("Error [E1831]: Only Jamf Pro connections are supported", Connection(c => c.Provider = "jamf pro"));
        // An absolute http URL passes the URL check and then fails the HTTPS rule.
        Assert.Equal("Error [E1832]: The Jamf Pro URL must be an HTTPS address", Connection(c => c.ProviderURL = "http://contoso.jamfcloud.com"));
        Assert.Equal("Error [E1833]: The Jamf Pro client ID is missing", Connection(c => c.ClientID = ""));
        Assert.Equal("Error [E1834]: The Jamf Pro client secret is missing", Connection(c => c.ClientSecret = " "));
    }
}
