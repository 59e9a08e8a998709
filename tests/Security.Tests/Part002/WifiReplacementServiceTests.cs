/*
 * Fills Wi-Fi profile templates through WifiReplacementService and checks the output by parsing it
 * as XML. The Apple tests compare the UUIDs listed as certificate anchors with the PayloadUUIDs of
 * the inserted certificate payloads, so each anchor must point at a real payload. They also cover
 * dropped certificate sections, XML escaping, caller-supplied fragment templates and wrapping one
 * network profile in an outer one. The Windows test pins SSID hex encoding, thumbprint spacing,
 * the WPA mapping and the optional issuer hash.
 */
using System.Xml.Linq;
using EZRadiusCentral.Shared.Services;

namespace Security.Tests.Part002;

public class WifiReplacementServiceTests
{
    /// <summary>
    /// One test asserts that no '$' is left in the output, so the service must fill every
    /// placeholder in this template.
    /// </summary>
    private const string AppleTls =
        "<plist><dict><key>PayloadContent</key><array>$ROOTCERTIFICATE$$INTERMEDIATECERTIFICATE$" +
        "<dict><key>EAPClientConfiguration</key><dict>$PAYLOADCERTIFICATE$</dict>" +
        "<key>Cert</key><data>$CERTIFICATE$</data><key>Password</key><string>$PASSWORD$</string>" +
        "<key>SSID_STR</key><string>$SSIDNAME$</string><key>EncryptionType</key><string>$WPA$</string>" +
        "<key>AutoJoin</key><$AutoJoin$/><key>PayloadUUID</key><string>$GUID1$</string></dict></array>" +
        "<key>PayloadDisplayName</key><string>$DISPLAYNAME$</string><key>Name</key><string>$PROFILENAME$</string>" +
        "<key>UUID</key><string>$GUID2$</string></dict></plist>";

    /// <summary>
    /// Collects each string under every PayloadCertificateAnchorUUID key, taking the key's next
    /// sibling as its value, since plist pairs a key with the element after it.
    /// </summary>
    private static string[] AnchorUuids(XDocument doc) =>
        doc.Descendants("key").Where(k => k.Value == "PayloadCertificateAnchorUUID")
            .Select(k => (XElement)k.NextNode!).SelectMany(a => a.Elements("string")).Select(s => s.Value).ToArray();

    /// <summary>
    /// Treats a dict holding a PayloadContent key and a data child as a certificate payload, and
    /// collects the value after its PayloadUUID key.
    /// </summary>
    private static string[] CertificatePayloadUuids(XDocument doc) =>
        doc.Descendants("dict").Where(d => d.Elements("key").Any(k => k.Value == "PayloadContent") && d.Element("data") != null)
            .Select(d => ((XElement)d.Elements("key").First(k => k.Value == "PayloadUUID").NextNode!).Value).ToArray();

    [Fact]
    public void AppleEapTlsFromTemplateFilesAnchorsBothCertificates()
    {
        // Both certificates are given, so their data must come first in order, each anchored once,
        // under two distinct UUIDs.
        var xml = WifiReplacementService.ReplaceAppleEAPTLSValues(AppleTls, "Uk9PVA==", "SVNTVUlORw==", "Q0xJRU5U", "secret",
            "Office", "Corp", true, "WPA2 Enterprise");

        var doc = XDocument.Parse(xml);
        Assert.DoesNotContain("$", xml);
        Assert.Equal(new[] { "Uk9PVA==", "SVNTVUlORw==" }, doc.Descendants("data").Take(2).Select(d => d.Value));
        // Array equality is order-sensitive, so the anchors must list the payloads in the order
        // they appear in the document.
        Assert.Equal(CertificatePayloadUuids(doc), AnchorUuids(doc));
        Assert.Equal(2, AnchorUuids(doc).Distinct().Count());
        Assert.Contains("<string>WPA2</string>", xml);
        Assert.Contains("<true/>", xml);
        Assert.Contains("<string>Wifi-Profile-Office</string>", xml);
    }

    [Fact]
    public void AppleEapTlsWithoutCertificatesDropsTheirSections()
    {
        // An empty and a whitespace-only certificate both count as absent. No anchor key remains,
        // and the only data element left is the client certificate's.
        var xml = WifiReplacementService.ReplaceAppleEAPTLSValues(AppleTls, "", " ", "Q0xJRU5U", "secret",
            "Office", "Corp", false, "WPA3 Enterprise", "Shown");

        var doc = XDocument.Parse(xml);
        Assert.DoesNotContain("PayloadCertificateAnchorUUID", xml);
        Assert.Single(doc.Descendants("data"));
        Assert.Contains("<string>WPA3</string>", xml);
        Assert.Contains("<false/>", xml);
        Assert.Contains("<string>Shown</string>", xml);

        // Values with & and < come back unchanged after parsing, so the service must escape them
        // for XML when inserting.
        var named = XDocument.Parse(WifiReplacementService.ReplaceAppleEAPTLSValues(AppleTls, "", "", "Q0xJRU5U", "secret",
            "R&D", "Tom & Jerry <5G>", false, "WPA3 Enterprise")).Descendants("string").Select(s => s.Value);
        Assert.Contains("Tom & Jerry <5G>", named);
        Assert.Contains("Wifi-Profile-R&D", named);
    }

    [Fact]
    public void AppleEapTlsFromCallerTemplatesKeepsOnlyTheRootAnchor()
    {
        // The fragment templates are read from WifiProfiles/Apple under the test output directory
        // and must be present there.
        var root = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WifiProfiles", "Apple", "rootCert.xml"));
        var issuing = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WifiProfiles", "Apple", "issuingCert.xml"));
        var payload = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WifiProfiles", "Apple", "PayloadCertificate.xml"));

        // The intermediate is empty, so only the root payload is inserted and there is one anchor.
        // With an empty display name, 'Office' ends up as PayloadDisplayName.
        var xml = WifiReplacementService.ReplaceAppleEAPTLSValues(AppleTls, "Uk9PVA==", "", "Q0xJRU5U", "secret",
            "Office", "Corp", true, "WPA2 Enterprise", "", root, issuing, payload);

        var doc = XDocument.Parse(xml);
        Assert.Equal(CertificatePayloadUuids(doc), AnchorUuids(doc));
        Assert.Single(AnchorUuids(doc));
        Assert.Contains("<string>Office</string><key>Name</key>", xml);

        // Builds one network dict with a different overload, then wraps it in an outer plist.
        // Anchors must still match payloads after wrapping, and the inner version 7 and outer
        // version 3 must appear in document order.
        var network = WifiReplacementService.ReplaceAppleWifiProfileEAPTLSValues(
            "<dict>$ROOTCERTIFICATE$$INTERMEDIATECERTIFICATE$<dict>$PAYLOADCERTIFICATE$</dict><v>$VERSION$</v></dict>",
            root, issuing, payload, "", "SVNTVUlORw==", "c", "k", "7", "Corp", true, "WPA2 Enterprise");
        var wrapped = WifiReplacementService.ReplaceAppleEAPTLSValues("<plist>$WIFIPROFILES$<v>$PROFILEVERSION$</v><n>$PROFILENAME$</n></plist>", network, "3", "All");
        var outer = XDocument.Parse(wrapped);
        Assert.Equal(CertificatePayloadUuids(outer), AnchorUuids(outer));
        Assert.Equal(new[] { "7", "3" }, outer.Descendants("v").Select(v => v.Value));
    }

    [Fact]
    public void AppleEapTtlsFillsUserAndCertificates()
    {
        var template = "<plist><array>$ROOTCERTIFICATE$$INTERMEDIATECERTIFICATE$</array><dict>$PAYLOADCERTIFICATE$" +
            "<key>UserName</key><string>$UserName$</string><key>SSID</key><string>$SSIDNAME$</string><key>Type</key><string>$WPA$</string>" +
            "<key>Name</key><string>$PROFILENAME$</string><key>AutoJoin</key><$AutoJoin$/></dict><u>$GUID1$ $GUID2$ $GUID3$</u></plist>";

        // EAP-TTLS adds three GUID placeholders and a UserName, and none may be left unfilled.
        var xml = WifiReplacementService.ReplaceAppleEAPTTLSValues(template, "Uk9PVA==", "SVNTVUlORw==", "Guest", "alice", "Corp", true, "WPA3 Enterprise");

        var doc = XDocument.Parse(xml);
        Assert.DoesNotContain("$", xml);
        Assert.Equal(CertificatePayloadUuids(doc), AnchorUuids(doc));
        Assert.Contains("<string>alice</string>", xml);
        Assert.Contains("<string>WPA3</string>", xml);
    }

    [Fact]
    public void WindowsProfilesSpaceTheThumbprintAndHexTheSsid()
    {
        const string template = "<WLANProfile><hex>$SSIDHEX$</hex><name>$SSIDNAME$</name><auth>$WPA$</auth><tp>$CAThumbprint$</tp><ih>$IssuerHash$</ih></WLANProfile>";

        // 'Wi' becomes 5769 (0x57, 0x69), and A1B2C3 is spaced by byte pairs. WPA2 Enterprise maps
        // to WPA2 for TLS, while WPA3 Enterprise maps to WPA3ENT for TTLS.
        var tls = WifiReplacementService.ReplaceWindowsEAPTLSValues(template, "A1B2C3", "Wi", "WPA2 Enterprise", "00FF");
        var ttls = WifiReplacementService.ReplaceWindowsEAPTTLSValues(template, "A1B2C3", "café", "WPA3 Enterprise");

        Assert.Equal("<WLANProfile><hex>5769</hex><name>Wi</name><auth>WPA2</auth><tp>A1 B2 C3</tp><ih>00FF</ih></WLANProfile>", tls);
        // é yields C3A9, so the SSID is hex-encoded from its UTF-8 bytes.
        Assert.Contains("<hex>636166C3A9</hex>", ttls);
        Assert.Contains("<auth>WPA3ENT</auth>", ttls);
        // An empty WPA type is accepted, and the plain SSID name is XML-escaped, not only
        // hex-encoded.
        Assert.Equal("R&D <5G>", XDocument.Parse(WifiReplacementService.ReplaceWindowsEAPTLSValues(template, "A1", "R&D <5G>", "")).Root!.Element("name")!.Value);
        // Without the issuer hash, $IssuerHash$ stays in the output and everything else matches
        // the five-argument call.
        Assert.Equal(tls.Replace("<ih>00FF</ih>", "<ih>$IssuerHash$</ih>"), WifiReplacementService.ReplaceWindowsEAPTLSValues(template, "A1B2C3", "Wi", "WPA2 Enterprise"));
    }
}
