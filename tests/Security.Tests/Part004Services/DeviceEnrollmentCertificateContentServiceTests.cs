/*
 * Checks how device enrollment decides a certificate's issued content: EKUs, lifetime, crypto
 * providers, subject and SAN formats, and placeholder values. The profile's text formats are read,
 * made canonical, filled from device data, and compared with what was signed. Attestation source
 * strings such as "kerberos" and "entra" select the defaults and the placeholder set.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;
using Org.BouncyCastle.Asn1.X509;

namespace Security.Tests.Part004Services;

public class DeviceEnrollmentCertificateContentServiceTests
{
    private const string ClientAuth = "1.3.6.1.5.5.7.3.2";
    private const string ServerAuth = "1.3.6.1.5.5.7.3.1";
    private const string Platform = "Microsoft Platform Crypto Provider";

    /// <summary>
    /// The issued lifetime is the smaller limit, and a zero on either side sets no limit. For
    /// example, 90 against 365 gives 90, and 0 against 365 gives 365.
    /// </summary>
    [Theory]
    [InlineData(730, 365, 365)]
    [InlineData(0, 365, 365)]
    [InlineData(90, 365, 90)]
    [InlineData(90, 0, 90)]
    public void IssuedEKUsAndLifetimeAgainstTheTemplate(int profileDays, int templateDays, int issuedDays)
    {
        // The refused EKUs stay out even when the template lists them.
        string[] templateEKUs = [ClientAuth, "2.5.29.37.0", "1.3.6.1.4.1.311.20.2.2", "1.3.6.1.5.2.3.5", "1.2.3.4"];

        // The requested list has spaces, a repeat and empty items. Server authentication is
        // requested but missing from the template.
        var content = DeviceEnrollmentCertificateContentService.ResolveIssuedContent(
            $" {ClientAuth} ,2.5.29.37.0,1.3.6.1.4.1.311.20.2.2, 1.3.6.1.5.2.3.5,{ServerAuth},1.2.3.4,{ClientAuth},,", profileDays, templateEKUs, templateDays);

        // Only requested EKUs that the template allows and that are not refused remain, each once
        // and in request order.
        Assert.Equal([ClientAuth, "1.2.3.4"], content.IssuedEKUs);
        Assert.Equal(issuedDays, content.LifetimeDays);
        // A null request string gives no EKUs rather than an exception.
        Assert.Empty(DeviceEnrollmentCertificateContentService.ResolveIssuedContent(null!, 1, templateEKUs, 1).IssuedEKUs);
    }

    [Fact]
    public void ContentDescriptionOfAProfile()
    {
        var profile = new DBDeviceEnrollmentProfile("tenant", "ca", "kerberos")
        {
            AllowedEKUs = $"{ServerAuth},{ClientAuth}",
            CertificateLifetimeDays = 400,
            KeyStorageProviders = "Microsoft Software Key Storage Provider," + Platform,
        };

        // The description joins with "|" the EKUs, the capped lifetime of 365, the sorted key
        // usages, the providers with the platform one first, then key type, size, a flag, and the
        // default subject and SAN formats.
        var description = DeviceEnrollmentCertificateContentService.DescribeProfileCertificateContent(profile, [ClientAuth, ServerAuth], 365, "Key Encipherment,Digital Signature");

        Assert.Equal($"{ServerAuth},{ClientAuth}|365|Digital Signature,Key Encipherment|{Platform},Microsoft Software Key Storage Provider|RSA|2048|False|CN=$DNSName$|[{{\"SanType\":\"DNS\",\"SanValue\":\"$DNSName$\"}}]", description);
        // The order of the policy EKUs and key usages does not change the description; the SANs count.
        profile.AllowedEKUs = $"{ClientAuth},{ServerAuth}";
        // Reordering the allowed EKUs, the template EKUs and the key usages gives the same
        // description.
        Assert.Equal(description, DeviceEnrollmentCertificateContentService.DescribeProfileCertificateContent(profile, [ServerAuth, ClientAuth], 365, "Digital Signature,Key Encipherment"));
        profile.SubjectAltNamesFormat = "not json";
        // An unreadable SAN format is described as an empty list, and null key usages are
        // accepted.
        Assert.EndsWith("|CN=$DNSName$|[]", DeviceEnrollmentCertificateContentService.DescribeProfileCertificateContent(profile, [ClientAuth], 365, null!));
    }

    [Fact]
    public void CryptoProvidersPutThePlatformProviderFirst()
    {
        // The platform provider moves to the front, the repeated B is dropped, and the others keep
        // their order.
        Assert.Equal([Platform, "B", "A"], DeviceEnrollmentCertificateContentService.ResolveCryptoProviders($"B,{Platform},A,B", false));
        // With the flag set, only the platform provider is returned. A null list also gives the
        // platform provider alone.
        Assert.Equal([Platform], DeviceEnrollmentCertificateContentService.ResolveCryptoProviders("B,A", true));
        Assert.Equal([Platform], DeviceEnrollmentCertificateContentService.ResolveCryptoProviders(null!, false));
    }

    [Fact]
    public void SANFormatDefaultsAndCanonicalisationByAttestationSource()
    {
        // The source match is case-sensitive: "Entra" is not "entra" and falls back to the
        // DNS-name subject.
        Assert.Equal("CN=$DeviceID$", DeviceEnrollmentCertificateContentService.GetDefaultSubjectNameFormat("entra"));
        Assert.Equal("CN=$DNSName$", DeviceEnrollmentCertificateContentService.GetDefaultSubjectNameFormat("Entra"));
        Assert.Empty(DeviceEnrollmentCertificateContentService.GetDefaultSubjectAltNamesFormat("entra"));

        var kerberos = new DBDeviceEnrollmentProfile { AttestationSource = "kerberos", SubjectAltNamesFormat = "[{\"SanType\":\"dns\",\"SanValue\":\"$DNSName$\"}]" };
        // The SAN type is put into its canonical case, "dns" becomes "DNS", and the result then
        // equals the kerberos default.
        DeviceEnrollmentCertificateContentService.CanonicalizeSubjectAltNamesFormat(kerberos);
        Assert.Equal("[{\"SanType\":\"DNS\",\"SanValue\":\"$DNSName$\"}]", kerberos.SubjectAltNamesFormat);
        Assert.True(DeviceEnrollmentCertificateContentService.IsDefaultSubjectAltNamesFormat("kerberos", DeviceEnrollmentCertificateContentService.ReadSubjectAltNames(kerberos.SubjectAltNamesFormat)!));

        var custom = new DBDeviceEnrollmentProfile { AttestationSource = "kerberos", SubjectAltNamesFormat = "[{\"SanType\":\"uri\",\"SanValue\":\"$dnsname$\"},{\"SanType\":\"Email\",\"SanValue\":\"a@b\"}]" };
        DeviceEnrollmentCertificateContentService.CanonicalizeSubjectAltNamesFormat(custom);
        // Only the type is recased, "uri" becoming "URI". Placeholder values keep their case, and
        // Email passes through.
        Assert.Equal("[{\"SanType\":\"URI\",\"SanValue\":\"$dnsname$\"},{\"SanType\":\"Email\",\"SanValue\":\"a@b\"}]", custom.SubjectAltNamesFormat);

        var entra = new DBDeviceEnrollmentProfile { AttestationSource = "entra", SubjectAltNamesFormat = " " };
        DeviceEnrollmentCertificateContentService.CanonicalizeSubjectAltNamesFormat(entra);
        // A blank format is written as an empty JSON list.
        Assert.Equal("[]", entra.SubjectAltNamesFormat);

        // A null entry, JSON null and broken JSON cannot be read, and making them canonical leaves
        // the profile's text unchanged.
        foreach (var invalid in new[] { "[null]", "null", "{" })
        {
            var profile = new DBDeviceEnrollmentProfile { AttestationSource = "kerberos", SubjectAltNamesFormat = invalid };
            Assert.Null(DeviceEnrollmentCertificateContentService.ReadSubjectAltNames(invalid));
            DeviceEnrollmentCertificateContentService.CanonicalizeSubjectAltNamesFormat(profile);
            Assert.Equal(invalid, profile.SubjectAltNamesFormat);
        }
        Assert.Equal("URI", DeviceEnrollmentCertificateContentService.ReadEditableSubjectAltNameType("uri"));
        // URI is an editable SAN type returned in canonical case, but Email is not editable.
        Assert.Null(DeviceEnrollmentCertificateContentService.ReadEditableSubjectAltNameType("Email"));
    }

    [Fact]
    public void PlaceholderValuesResolveIntoSANsAndLockedURIs()
    {
        var device = new AttestedDeviceIdentityModel("PC1", "corp.example", "S-1-5-21-1", "S-1-5-21-1-1001", [], "kerberos");

        var kerberosValues = DeviceEnrollmentCertificateContentService.GetKerberosPlaceholderValues(device);
        // The DNS name is the device name joined to the domain, and the realm is the domain in
        // upper case. Lookups here ignore the case of the key.
        Assert.Equal("PC1.corp.example", kerberosValues["dnsname"]);
        Assert.Equal("CORP.EXAMPLE", kerberosValues["Realm"]);
        Assert.Equal(kerberosValues.Keys.Order(), DeviceEnrollmentCertificateContentService.GetPlaceholderNames("kerberos").Order());
        // The per-device placeholders are a subset of the kerberos values.
        Assert.All(DeviceEnrollmentCertificateContentService.GetPerDevicePlaceholderNames("kerberos"), name => Assert.Contains(name, kerberosValues.Keys));
        Assert.Equal(["DeviceID"], DeviceEnrollmentCertificateContentService.GetPlaceholderNames("entra"));
        Assert.Equal(["DeviceID"], DeviceEnrollmentCertificateContentService.GetPerDevicePlaceholderNames("entra"));

        // Both placeholders in the URI are replaced, and a null SAN value becomes an empty string.
        var resolved = DeviceEnrollmentCertificateContentService.ResolveSubjectAltNames(
            [new("DNS", "$DNSName$"), new("URI", "urn:$DeviceName$:$Realm$"), new("DNS", null!)], kerberosValues);
        Assert.Equal(["PC1.corp.example", "urn:PC1:CORP.EXAMPLE", ""], resolved.Select(san => san.SanValue));

        var entraValues = DeviceEnrollmentCertificateContentService.GetEntraPlaceholderValues("0f8fad5b-d9cb-469f-a165-70867728950e");
        // Placeholder tokens match regardless of case, so "$deviceid$" finds the DeviceID value.
        Assert.Equal("CN=0f8fad5b-d9cb-469f-a165-70867728950e", CertificatePlaceholderService.Resolve("CN=$deviceid$", entraValues));

        Assert.Equal("DeviceSID", DeviceEnrollmentCertificateContentService.GetDeviceIdentifierPlaceholderName("kerberos"));
        Assert.Equal("DeviceID", DeviceEnrollmentCertificateContentService.GetDeviceIdentifierPlaceholderName("entra"));
        // The locked URI is built from the device SID for kerberos and from the device ID for
        // entra.
        Assert.Equal([ELDETRAConstants.GetDeviceEnrollmentSIDURI("S-1-5-21-1-1001")], DeviceEnrollmentCertificateContentService.GetLockedSubjectAltNameURIs("kerberos", "S-1-5-21-1-1001"));
        Assert.Equal([ELDETRAConstants.GetEntraDeviceIDURI("id")], DeviceEnrollmentCertificateContentService.GetLockedSubjectAltNameURIs("entra", "id"));
    }

    [Fact]
    public void SubjectNamesParsedAndCheckedAsSigned()
    {
        Assert.NotNull(DeviceEnrollmentCertificateContentService.ParseSubjectName("not a name").ParseFailure);
        // Text with a part lacking an attribute name fails when parsed as signed.
        Assert.NotNull(DeviceEnrollmentCertificateContentService.ParseSubjectNameAsSigned("CN=a,bogus").ParseFailure);
        var written = DeviceEnrollmentCertificateContentService.ParseSubjectName("CN=pc1,O=Contoso").SubjectName;
        Assert.Equal(["pc1", "Contoso"], written.GetValueList());

        // As signed, the RDNs are stored most-significant first: O then CN.
        var signed = DeviceEnrollmentCertificateContentService.ParseSubjectNameAsSigned("CN=pc1,O=Contoso");
        Assert.Null(signed.ParseFailure);
        Assert.Equal([X509Name.O, X509Name.CN], signed.SubjectName.GetOidList());
        // A bare value with no attribute is accepted as signed and kept as its single value.
        Assert.Equal(["host"], DeviceEnrollmentCertificateContentService.ParseSubjectNameAsSigned("host").SubjectName.GetValueList());

        // The signed name matches the written text only when it is in reversed RDN order. The
        // written order, a null signature or a multi-valued RDN all fail.
        Assert.True(DeviceEnrollmentCertificateContentService.IsSubjectNameSignedAsWritten("CN=pc1,O=Contoso", written, signed.SubjectName));
        Assert.False(DeviceEnrollmentCertificateContentService.IsSubjectNameSignedAsWritten("CN=pc1,O=Contoso", written, written));
        Assert.False(DeviceEnrollmentCertificateContentService.IsSubjectNameSignedAsWritten("CN=pc1,O=Contoso", written, null));
        Assert.False(DeviceEnrollmentCertificateContentService.IsSubjectNameSignedAsWritten("CN=pc1+OU=x,O=Contoso", written, signed.SubjectName));
        // The issued name given in reversed order matches. A value differing only in case does
        // not, so values are compared exactly.
        Assert.True(DeviceEnrollmentCertificateContentService.IsSubjectNameIssuedAsWritten(written, new X509Name("O=Contoso,CN=pc1")));
        Assert.False(DeviceEnrollmentCertificateContentService.IsSubjectNameIssuedAsWritten(written, new X509Name("O=Contoso,CN=PC1")));
    }
}
