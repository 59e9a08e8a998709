using eldetra.Shared.Services;
using SSHManWeb.Shared.Models;
using static Security.Tests.Part004Apple.Plist;

namespace Security.Tests.Part004Apple;

public class AppleWifiProfileTests
{
    [Fact]
    public void WifiScepProfileTrustsEachCertificateOnceAndEnrollsOverScep()
    {
        using var a = Cert("A");
        using var b = Cert("B");
        using var c = Cert("C");
        var bareA = Convert.ToBase64String(a.RawData, Base64FormattingOptions.InsertLineBreaks);
        var trust = new[] { a.ExportCertificatePem(), a.ExportCertificatePem() + "\n" + b.ExportCertificatePem(), bareA, " ", Convert.ToBase64String(c.RawData) };
        var names = new[] { " radius.example ", "", "RADIUS.EXAMPLE", "b.example" };
        var sans = new[] { new AppleScepSanEntry { SanType = AppleScepSanType.Dns, Value = "dev.example" } };

        var profile = Parse(AppleWifiScepProfileBuilder.Build(
            "Corp & Co", "WPA2", true, false, AppleProfilePayloadScope.User,
            "https://ca/scep", "chal", "dev", sans, trust, names, "AAAA", "Corp <Wi-Fi>"));

        Assert.Equal(("User", "Corp <Wi-Fi>"), (Str(profile, "PayloadScope"), Str(profile, "PayloadDisplayName")));
        var payloads = Items(profile, "PayloadContent");
        Assert.Equal(5, payloads.Length);
        var roots = payloads[..3];
        Assert.All(roots, p => Assert.Equal("com.apple.security.root", Str(p, "PayloadType")));
        Assert.Equal(new[] { a.RawData, b.RawData, c.RawData }, roots.Select(p => Convert.FromBase64String(Str(p, "PayloadContent"))));
        Assert.Equal(new[] { "trusted-ca-1.cer", "trusted-ca-2.cer", "trusted-ca-3.cer" }, roots.Select(p => Str(p, "PayloadCertificateFileName")));

        var scep = payloads[3];
        Assert.Equal("com.apple.security.scep", Str(scep, "PayloadType"));
        var scepContent = Get(scep, "PayloadContent")!;
        Assert.Equal(("5", "3", "30"), (Str(scepContent, "Key Usage"), Str(scepContent, "Retries"), Str(scepContent, "RetryDelay")));
        Assert.Equal("dev.example", Str(Get(scepContent, "SubjectAltName")!, "dNSName"));

        var wifi = payloads[4];
        Assert.Equal("com.apple.wifi.managed", Str(wifi, "PayloadType"));
        Assert.Equal(Str(scep, "PayloadUUID"), Str(wifi, "PayloadCertificateUUID"));
        Assert.Equal(("Corp & Co", "WPA2"), (Str(wifi, "SSID_STR"), Str(wifi, "EncryptionType")));
        Assert.Equal(("true", "false"), (Get(wifi, "AutoJoin")!.Name.LocalName, Get(wifi, "HIDDEN_NETWORK")!.Name.LocalName));
        var eap = Get(wifi, "EAPClientConfiguration")!;
        Assert.Equal(new[] { "13" }, Strings(eap, "AcceptEAPTypes"));
        Assert.Equal(roots.Select(p => Str(p, "PayloadUUID")), Strings(eap, "PayloadCertificateAnchorUUID"));
        Assert.Equal(new[] { "radius.example", "b.example" }, Strings(eap, "TLSTrustedServerNames"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WifiTtlsProfileAsksForUserNameAndWritesTrustOnlyWhenGiven(bool withTrust)
    {
        using var ca = Cert("CA");
        var profile = Parse(AppleWifiTtlsProfileBuilder.Build(
            "Guest", "WPA3", false, true, AppleProfilePayloadScope.System, withTrust ? "al<i>ce" : null,
            withTrust ? [ca.ExportCertificatePem()] : null, withTrust ? ["radius.example"] : null, "Guest"));

        Assert.Equal("System", Str(profile, "PayloadScope"));
        var payloads = Items(profile, "PayloadContent");
        var wifi = payloads[^1];
        Assert.Equal(withTrust ? 2 : 1, payloads.Length);
        Assert.Equal(("false", "true"), (Get(wifi, "AutoJoin")!.Name.LocalName, Get(wifi, "HIDDEN_NETWORK")!.Name.LocalName));
        Assert.Null(Get(wifi, "PayloadCertificateUUID"));
        var eap = Get(wifi, "EAPClientConfiguration")!;
        Assert.Equal(new[] { "21" }, Strings(eap, "AcceptEAPTypes"));
        Assert.Equal(("MSCHAPv2", withTrust ? "al<i>ce" : ""), (Str(eap, "TTLSInnerAuthentication"), Str(eap, "UserName")));
        if (withTrust)
        {
            Assert.Equal(ca.RawData, Convert.FromBase64String(Str(payloads[0], "PayloadContent")));
            Assert.Equal(new[] { Str(payloads[0], "PayloadUUID") }, Strings(eap, "PayloadCertificateAnchorUUID"));
            Assert.Equal(new[] { "radius.example" }, Strings(eap, "TLSTrustedServerNames"));
        }
        else
        {
            Assert.Null(Get(eap, "PayloadCertificateAnchorUUID"));
            Assert.Null(Get(eap, "TLSTrustedServerNames"));
        }
    }
}
