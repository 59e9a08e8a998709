using System.Text.Json;
using eldetra.Shared.Models;
using Org.BouncyCastle.Asn1.X509;

namespace Security.Tests.Part004Models;

public class SelfServiceAndDeviceEnrollmentTests
{
    private static string[] Selected(IEnumerable<SSHManWeb.Shared.Models.APIResultModel> list) => list.Where(x => x.Success).Select(x => x.Message).ToArray();

    [Fact]
    public void SelfServiceProfileFromAStoredProfileMarksItsKeyUsages()
    {
        var stored = new DBSelfServiceScep { ProfileID = "p1", KeyUsages = " Digital Signature,Key Encipherment, Key Agreement,Bogus " };
        var model = new SelfServiceProfileModel(stored);

        Assert.Same(stored, model.SelfServiceProfile);
        Assert.Equal(ELDETRAConstants.ALLOWEDKEYUSAGES, model.KeyUsages.Select(k => k.Message));
        // Entries are matched exactly: " Key Agreement" with its blank is not "Key Agreement".
        Assert.Equal(["Digital Signature", "Key Encipherment"], Selected(model.KeyUsages));
        Assert.Empty(Selected(new SelfServiceProfileModel(new DBSelfServiceScep { KeyUsages = " " }).KeyUsages));
    }

    [Fact]
    public void SelfServiceProfileFromATemplateOffersItsEKUsWithOnlyClientAuthenticationSelected()
    {
        var template = new TemplateDetailsModel
        {
            TenantID = "tenant-1", CAID = "ca-1", MaxCertLifeDays = 730,
            EKUs = [ELDETRAConstants.CODESIGNINGEKU.Oid, ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid],
            CustomEKUs = [new("1.2.3.4", "Custom") { Selected = true }],
        };
        var model = new SelfServiceProfileModel(template);

        Assert.Equal(("tenant-1", "ca-1", template.TemplateID, 365), (model.SelfServiceProfile.TenantID, model.SelfServiceProfile.CaID, model.SelfServiceProfile.TemplateID, model.SelfServiceProfile.DurationInDays));
        Assert.True(Guid.TryParse(model.SelfServiceProfile.ProfileID, out _));
        Assert.Equal([ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid, ELDETRAConstants.CODESIGNINGEKU.Oid, "1.2.3.4"], model.EKUs.Select(e => e.Oid));
        Assert.Equal([ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid], model.EKUs.Where(e => e.Selected).Select(e => e.Oid));
        Assert.True(template.CustomEKUs[0].Selected);
        Assert.Equal(["Digital Signature"], Selected(model.KeyUsages));

        // A template allowing any purpose, or only unknown EKUs, offers every available EKU.
        var all = ELDETRAConstants.AVAILABLEEKUS.Select(e => e.Oid);
        Assert.Equal(all, new SelfServiceProfileModel(new TemplateDetailsModel { EKUs = [ELDETRAConstants.AnyEKU.Oid, ELDETRAConstants.CODESIGNINGEKU.Oid] }).EKUs.Select(e => e.Oid));
        Assert.Equal(all, new SelfServiceProfileModel(new TemplateDetailsModel { EKUs = ["9.9.9"], MaxCertLifeDays = 90 }).EKUs.Select(e => e.Oid));
        Assert.Equal(90, new SelfServiceProfileModel(new TemplateDetailsModel { MaxCertLifeDays = 90 }).SelfServiceProfile.DurationInDays);
    }

    [Fact]
    public void RealmKeysAreUpperCasedAndConfirmationCodesShortenTheMaterialHash()
    {
        Assert.Equal("CORP.EXAMPLE", DBDeviceEnrollmentRealmKey.NormalizeKeyRealm("corp.Example"));
        Assert.Equal(string.Empty, DBDeviceEnrollmentRealmKey.NormalizeKeyRealm(null!));
        Assert.Equal("LAB.EXAMPLE", JsonSerializer.Deserialize<DBDeviceEnrollmentRealmKey>("""{"KeyRealm":"lab.example"}""")!.KeyRealm);

        Assert.Equal("0F1E2D3C4B5A6978", DeviceEnrollmentKeyUploadResultModel.GetConfirmationCode("0f1e2d3c4b5a6978aabbccdd"));
        Assert.Equal("0F1E2D3C4B5A6978", new DeviceEnrollmentKeyUploadResultModel("pending-1", "0f1e2d3c4b5a6978", 3).ConfirmationCode);
        Assert.Equal(string.Empty, DeviceEnrollmentKeyUploadResultModel.GetConfirmationCode("0f1e2d3c4b5a697"));
        Assert.Equal(string.Empty, DeviceEnrollmentKeyUploadResultModel.GetConfirmationCode(null!));
    }

    [Fact]
    public void StoredDeviceEnrollmentProfileComparesByItsEditableFields()
    {
        var edits = new DeviceEnrollmentProfileModel(" Laptops ", true, "kerberos", "S-1-5-21-1", "", "1.3.6.1.5.5.7.3.2", 365, 5)
        {
            KeyStorageProviders = "Microsoft Platform Crypto Provider, Microsoft Platform Crypto Provider,,Microsoft Software Key Storage Provider",
            SubjectAltNamesFormat = [new("DNS", "$DNSName$"), new("URI", "tag:microsoft.com,2022-09-14:sid:$DeviceSID$")],
        };
        var stored = new DBDeviceEnrollmentProfile("tenant-1", "ca-1", edits);

        Assert.Equal("Laptops", stored.Name);
        Assert.Equal("Microsoft Platform Crypto Provider,Microsoft Software Key Storage Provider", stored.KeyStorageProviders);
        Assert.Equal("CN=$DNSName$", stored.SubjectNameFormat);
        Assert.Matches(@"^2\.25\.\d+$", stored.TemplateOID);
        Assert.Contains(stored.ProfileID, stored.XCEPTemplateName);
        Assert.NotEqual(stored.TemplateOID, new DBDeviceEnrollmentProfile("tenant-1", "ca-1", edits).TemplateOID);

        var model = new DeviceEnrollmentProfileModel(stored);
        var same = model.CopyEditableFields();
        same.TemplateOID = "2.25.1";
        same.EntraEnrollmentURL = "https://enroll.example";
        Assert.True(model.HasSameEditableFieldsAs(same));

        var otherCase = model.CopyEditableFields();
        otherCase.KeyAlgorithm = "rsa";
        var otherOrder = model.CopyEditableFields();
        otherOrder.SubjectAltNamesFormat.Reverse();
        Assert.False(model.HasSameEditableFieldsAs(otherCase));
        Assert.False(model.HasSameEditableFieldsAs(otherOrder));
    }

    [Fact]
    public void SubjectNameDetailsGiveANameStringThatBouncyCastleReads()
    {
        var details = new SubjectNameDetails
        {
            CN = "web", Surname = "Doe", GivenName = "Jane", O = "Contoso", OUs = ["IT", "Ops"], ST = "WA", L = "Seattle",
            C = "US", T = "Engineer", SerialNumber = "42", Email = "jane@contoso.com",
        };
        string text = details.ToX509NameString();

        Assert.Equal("EMAILADDRESS=jane@contoso.com, SERIALNUMBER=42, C=US, L=Seattle, T=Engineer, ST=WA, OU=IT, OU=Ops, O=Contoso, GIVENNAME=Jane, surname=Doe, CN=web", text);
        var name = new X509Name(text);
        Assert.Equal(["IT", "Ops"], name.GetValueList(X509Name.OU));
        Assert.Equal(["Doe"], name.GetValueList(X509Name.Surname));
        Assert.Equal("C=US, CN=web", new SubjectNameDetails { C = "US", L = "", CN = "web" }.ToX509NameString());
        Assert.Equal(string.Empty, new SubjectNameDetails().ToX509NameString());

        var quoted = new X509Name(new SubjectNameDetails { O = "Smith, Jones", CN = "web, OU=Sales" }.ToX509NameString());
        Assert.Empty(quoted.GetValueList(X509Name.OU));
        Assert.Equal(["Smith, Jones"], quoted.GetValueList(X509Name.O));
        Assert.Equal(["web, OU=Sales"], quoted.GetValueList(X509Name.CN));
    }

    [Fact]
    public void StoredMdmConnectionWithoutADeviceListHasAnEmptyWhitelist()
    {
        Assert.Empty(new MDMConnectionDetails(new DBMDMConnection(), (List<DBWhitelistedDevice>?)null).WhitelistedDevices);
    }
}
