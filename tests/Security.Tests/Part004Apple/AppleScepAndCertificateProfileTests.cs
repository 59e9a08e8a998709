using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using eldetra.Shared.Services;
using SSHManWeb.Shared.Models;
using static Security.Tests.Part004Apple.Plist;

namespace Security.Tests.Part004Apple;

public class AppleScepAndCertificateProfileTests
{
    private static AppleScepSanEntry San(AppleScepSanType type, string value) => new() { SanType = type, Value = value };

    [Fact]
    public void ScepProfileCarriesFingerprintEnrollmentValuesAndNoSanByDefault()
    {
        using var ca = Cert("Test CA");
        var fingerprint = AppleScepProfileBuilder.ComputeCAFingerprint(ca.ExportCertificatePem());
        Assert.Equal(Convert.ToBase64String(SHA1.HashData(ca.RawData)), fingerprint);
        Assert.Equal(fingerprint, AppleScepProfileBuilder.ComputeCAFingerprint(Convert.ToBase64String(ca.RawData)));

        var profile = Parse(AppleScepProfileBuilder.Build(
            "https://ca.example/scep?a=1&b=2", "ch<&>", " Device 1 ", null, fingerprint, "PAYLOAD-1", "PROFILE-1"));

        Assert.Equal("PROFILE-1", Str(profile, "PayloadUUID"));
        Assert.Equal("Configuration", Str(profile, "PayloadType"));
        var payload = Assert.Single(Items(profile, "PayloadContent"));
        Assert.Equal("com.apple.security.scep", Str(payload, "PayloadType"));
        Assert.Equal("PAYLOAD-1", Str(payload, "PayloadUUID"));
        var content = Get(payload, "PayloadContent")!;
        Assert.Equal("https://ca.example/scep?a=1&b=2", Str(content, "URL"));
        Assert.Equal("ch<&>", Str(content, "Challenge"));
        Assert.Equal(SHA1.HashData(ca.RawData), Convert.FromBase64String(Str(content, "CAFingerprint")));
        Assert.Equal(("1", "10", "10"), (Str(content, "Key Usage"), Str(content, "Retries"), Str(content, "RetryDelay")));
        Assert.Equal(new[] { "CN", "Device 1" }, Get(content, "Subject")!.Descendants("string").Select(e => e.Value));
        Assert.Null(Get(content, "SubjectAltName"));
    }

    [Fact]
    public void ScepSubjectAltNamesAreGroupedByTypeAsValueOrArray()
    {
        var sans = new[]
        {
            San(AppleScepSanType.Dns, "a.example"), San(AppleScepSanType.Email, " me@example.com "),
            San(AppleScepSanType.Dns, "b.example"), San(AppleScepSanType.UserPrincipalName, "u@corp"),
            San(AppleScepSanType.Uri, "  "),
        };

        var profile = Parse(AppleScepProfileBuilder.Build("https://ca", "c", "cn", sans, "AAAA", "P", "Q"));

        var altNames = Get(Get(Items(profile, "PayloadContent")[0], "PayloadContent")!, "SubjectAltName")!;
        Assert.Equal(new[] { "a.example", "b.example" }, Strings(altNames, "dNSName"));
        Assert.Equal(("string", "me@example.com"), (Get(altNames, "rfc822Name")!.Name.LocalName, Str(altNames, "rfc822Name")));
        Assert.Equal("u@corp", Str(altNames, "ntPrincipalName"));
        Assert.Null(Get(altNames, "uniformResourceIdentifier"));
    }

    [Fact]
    public void ScepRefusesSecondUpnAndBlankArguments()
    {
        var upns = new[] { San(AppleScepSanType.UserPrincipalName, "a@x"), San(AppleScepSanType.UserPrincipalName, "b@x") };
        Assert.Throws<ArgumentException>(() => AppleScepProfileBuilder.Build("u", "c", "cn", upns, "AAAA", "P", "Q"));
        Assert.Throws<ArgumentException>(() => AppleScepProfileBuilder.ComputeCAFingerprint(" "));
        string[] args = ["u", "c", "cn", "AAAA", "P", "Q"];
        for (var i = 0; i < args.Length; i++)
        {
            var a = (string[])args.Clone();
            a[i] = " ";
            Assert.Throws<ArgumentException>(() => AppleScepProfileBuilder.Build(a[0], a[1], a[2], null, a[3], a[4], a[5]));
        }
    }

    [Theory]
    [InlineData("p<&>ss")]
    [InlineData(null)]
    public void CertificateProfileEmbedsPkcs12AndPasswordOnlyWhenGiven(string? password)
    {
        using var cert = Cert("Device");
        var pkcs12 = cert.Export(X509ContentType.Pfx, password);

        var profile = Parse(AppleCertificateProfileBuilder.Build(pkcs12, password, " Tom & Jerry <Lab> "));

        Assert.Equal("Tom & Jerry <Lab>", Str(profile, "PayloadDisplayName"));
        var payload = Assert.Single(Items(profile, "PayloadContent"));
        Assert.Equal("com.apple.security.pkcs12", Str(payload, "PayloadType"));
        Assert.Equal("Tom & Jerry <Lab>.p12", Str(payload, "PayloadCertificateFileName"));
        Assert.Equal("Tom & Jerry <Lab>", Str(payload, "PayloadDisplayName"));
        var data = Convert.FromBase64String(Str(payload, "PayloadContent"));
        Assert.Equal(pkcs12, data);
        Assert.Equal(password, Get(payload, "Password")?.Value);
        using var loaded = X509CertificateLoader.LoadPkcs12(data, password);
        Assert.Equal(cert.Thumbprint, loaded.Thumbprint);
    }
}
