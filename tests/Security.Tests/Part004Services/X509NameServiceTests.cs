/*
 * Tests how X509NameService turns text into BouncyCastle X509Name objects and back: parsing order,
 * tolerance of over-long legacy values, escaping, reversing relative names, and falling back to
 * the CSR when the subject text does not parse. One test reads the names back through .NET's
 * X500DistinguishedName, so both libraries must agree on the DER.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using System.Security.Cryptography.X509Certificates;

namespace Security.Tests.Part004Services;

public class X509NameServiceTests
{
    [Fact]
    public void SubjectParsesForwardAndReversed()
    {
        var forward = X509NameService.Create("CN=Example,O=Contoso,C=US");
        // The true argument reverses the order of the relative names, so the same text yields C,
        // O, CN.
        var reversed = X509NameService.Create(true, "CN=Example,O=Contoso,C=US");

        Assert.Equal([X509Name.CN, X509Name.O, X509Name.C], forward.GetOidList());
        Assert.Equal(["Example", "Contoso", "US"], forward.GetValueList());
        Assert.Equal([X509Name.C, X509Name.O, X509Name.CN], reversed.GetOidList());
        Assert.Equal(["US", "Contoso", "Example"], reversed.GetValueList());
        Assert.Throws<ArgumentException>(() => X509NameService.Create(" "));
    }

    [Fact]
    public void LegacyOverLongCNAndThreeLetterCountryAreKept()
    {
        // Seventy characters is above the 64-character upper bound X.509 sets for a common name,
        // and USA is longer than a two-letter country code, yet both survive encoding.
        var longCommonName = new string('a', 70);
        var name = X509NameService.Create($"CN={longCommonName},O=Contoso,C=USA");

        // The DER goes through .NET's parser as a consumer would hand it on.
        var subject = new X500DistinguishedName(name.GetDerEncoded());
        Assert.Equal([longCommonName], X509NameService.GetCommonNames(subject));
        var reread = X509Name.GetInstance(subject.RawData);
        Assert.Equal([longCommonName, "Contoso", "USA"], reread.GetValueList());

        var converter = new LegacySubjectEntryConverter();
        // The converter writes CN as a UTF8String and drops a leading backslash escape. It writes
        // C as a PrintableString even when the value has three letters.
        Assert.IsType<DerUtf8String>(converter.GetConvertedValue(X509Name.CN, longCommonName));
        Assert.Equal(longCommonName, ((DerUtf8String)converter.GetConvertedValue(X509Name.CN, "\\" + longCommonName)).GetString());
        Assert.IsType<DerPrintableString>(converter.GetConvertedValue(X509Name.C, "USA"));
        Assert.Equal("US", ((DerPrintableString)converter.GetConvertedValue(X509Name.C, "US")).GetString());
        // Hex values and other attributes keep the default conversion.
        Assert.Equal("abc", ((DerUtf8String)converter.GetConvertedValue(X509Name.CN, "#0c03616263")).GetString());
        Assert.IsType<DerUtf8String>(converter.GetConvertedValue(X509Name.O, "Contoso"));
    }

    [Fact]
    public void AttributeValuesAreEscaped()
    {
        // A leading blank and a leading # are escaped, but a later # is not. Every special
        // character gets a backslash, and of two trailing blanks only the last is escaped; a lone
        // blank is escaped once.
        Assert.Equal("\\ #a\\,b\\+c\\\\d\\=\\\"\\;\\<\\> \\ ", X509NameService.EscapeAttributeValue(" #a,b+c\\d=\";<>  "));
        Assert.Equal("\\#x#", X509NameService.EscapeAttributeValue("#x#"));
        Assert.Equal("\\ ", X509NameService.EscapeAttributeValue(" "));

        var value = "Contoso, Inc + Partners";
        // Escaping and then parsing gives back the original value, including its comma and plus
        // sign.
        Assert.Equal([value], X509NameService.Create("O=" + X509NameService.EscapeAttributeValue(value)).GetValueList());
    }

    [Fact]
    public void CommonNamePrefixOrReversedRelativeNames()
    {
        Assert.Equal("CN=host.example.com", X509NameService.AddCommonNamePrefixOrReverseRelativeNames("host.example.com"));
        // Relative names are reversed as whole units: O=x+OU=y stays together, and neither an
        // escaped comma nor a quoted one splits a name. Text with no = gets a CN= prefix instead.
        Assert.Equal("C=US,O=x+OU=y,CN=a\\,b", X509NameService.AddCommonNamePrefixOrReverseRelativeNames("CN=a\\,b,O=x+OU=y,C=US"));
        Assert.Equal("O=\"q,r\",cn=z", X509NameService.AddCommonNamePrefixOrReverseRelativeNames("cn=z,O=\"q,r\""));
    }

    [Fact]
    public void SubjectAndCommonNamesComeFromTheCSRWhenTheTextDoesNotParse()
    {
        var csr = TestCertificates.Request("CN=from-csr,O=Contoso").CreateSigningRequest();

        // Text that does not parse gives an exception in the tuple and a subject taken from the
        // CSR. That subject's values come out in the reverse of the request's text order.
        var (subject, error) = X509NameService.CreateSubjectToIssue(new CSRInfoModel { SubjectName = "not a subject", CSRBytes = csr });
        Assert.NotNull(error);
        Assert.Equal(["from-csr", "Contoso"], subject.GetValueList().Reverse());
        Assert.Equal(["from-csr"], X509NameService.GetCommonNames(new CSRInfoModel { SubjectName = "", CSRBytes = csr }));

        // When the text parses, it wins over the CSR, and repeated CNs are all returned in their
        // order.
        var parsed = new CSRInfoModel { SubjectName = "CN=one,CN=two", CSRBytes = csr };
        Assert.Null(X509NameService.CreateSubjectToIssue(parsed).subjectParseException);
        Assert.Equal(["one", "two"], X509NameService.GetCommonNames(parsed));
    }
}
