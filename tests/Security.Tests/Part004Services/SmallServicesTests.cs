/*
 * Covers several small stateless helpers: placeholder substitution in certificate text, JWT
 * creation from a client certificate, Key Vault certificate naming, SCEP challenge generation, and
 * the body hash used for rotator tokens. Each test calls one static service and checks the format
 * of its output and its edge cases. Only the JWT test uses the shared certificate helper.
 */
using eldetra.Shared.Services;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;

namespace Security.Tests.Part004Services;

public class SmallServicesTests
{
    [Fact]
    public void PlaceholdersResolveCaseBlindAndUnknownNamesStay()
    {
        var values = new Dictionary<string, string> { ["DNSName"] = "pc1.corp.example", ["Realm"] = "CORP" };

        // Names match regardless of case, and an unknown name is left with its dollar signs. Text
        // such as $ 5$, whose name starts with a blank, is not a placeholder.
        Assert.Equal("CN=pc1.corp.example,O=CORP $Unknown$ $ 5$", CertificatePlaceholderService.Resolve("CN=$dnsname$,O=$Realm$ $Unknown$ $ 5$", values));
        // A `$` left by an unknown name can open the next placeholder; a resolved value is not scanned again.
        Assert.Equal("$aCORP", CertificatePlaceholderService.Resolve("$a$Realm$", values));
        Assert.Equal("$Realm$", CertificatePlaceholderService.Resolve("$X$", new Dictionary<string, string> { ["X"] = "$Realm$", ["Realm"] = "no" }));
        // Dictionary keys that collide when case is ignored are rejected, and so is a key that
        // starts with a digit.
        Assert.Throws<ArgumentException>(() => CertificatePlaceholderService.Resolve("$a$", new Dictionary<string, string> { ["a"] = "1", ["A"] = "2" }));
        Assert.Throws<ArgumentException>(() => CertificatePlaceholderService.Resolve("$1a$", new Dictionary<string, string> { ["1a"] = "1" }));
    }

    [Fact]
    public void FindPlaceholdersListsEachNameOnceInOrder()
    {
        // Each name is collected once regardless of case, keeping its first spelling. A name
        // starting with a digit and the empty $$ are skipped, and in $a$b$ the closing sign of a
        // also opens b.
        Assert.Equal(["Host", "b", "Realm"], CertificatePlaceholderService.FindPlaceholders("$Host$.$b$ $host$ $9x$ $$ $Realm$"));
        Assert.Equal(["a", "b"], CertificatePlaceholderService.FindPlaceholders("$a$b$"));
        Assert.Empty(CertificatePlaceholderService.FindPlaceholders("no $ placeholders"));
    }

    [Theory]
    [InlineData("")]
    [InlineData("https://ezca.example/api")]
    public void EZCAJwtIsVerifiedByTheCertificateKey(string audience)
    {
        using var rsa = RSA.Create(2048);
        using var certificate = TestCertificates.SelfSigned(TestCertificates.Request("CN=client", rsa));

        // An empty audience falls back to the fixed audience checked below.
        var token = EZCACertificateAuthService.CreateRsaJwtToken(certificate, audience);

        var payload = JsonDocument.Parse(Jose.JWT.Decode(token.AccessToken, certificate.GetRSAPublicKey(), Jose.JwsAlgorithm.RS256)).RootElement;
        Assert.Equal(audience == "" ? "https://token-audience.example" : audience, payload.GetProperty("aud").GetString());
        Assert.Equal(token.NotBefore.ToUnixTimeSeconds(), payload.GetProperty("nbf").GetInt64());
        Assert.Equal(token.ExpiresOn.ToUnixTimeSeconds(), payload.GetProperty("exp").GetInt64());
        Assert.True(token.ExpiresOn > token.NotBefore);
        var headers = Jose.JWT.Headers(token.AccessToken);
        // Both the key ID header and the x5t header carry the certificate's Thumbprint string as
        // .NET gives it.
        Assert.Equal(certificate.Thumbprint, headers["kid"]);
        Assert.Equal(certificate.Thumbprint, headers["x5t"]);
        using var otherKey = RSA.Create(2048);
        // Decoding with an unrelated key fails, which shows the token is signed by the
        // certificate's own key.
        Assert.ThrowsAny<Exception>(() => Jose.JWT.Decode(token.AccessToken, otherKey, Jose.JwsAlgorithm.RS256));
    }

    [Fact]
    public void KeyVaultNameKeepsLowercaseLettersAndDigits()
    {
        // Everything except letters and digits is dropped and the rest is lowercased, then the
        // fixed suffix and the number are appended: My Cert with 3 gives mycert, then the suffix,
        // then 3.
        Assert.Equal("mycertezca3", KeyVaultCertificateNameService.BuildNewCertificateName("My Cert", 3));
        Assert.Equal("webexamplecomezca0", KeyVaultCertificateNameService.BuildNewCertificateName("*.web-example.com", 0));
        Assert.Throws<ArgumentOutOfRangeException>(() => KeyVaultCertificateNameService.BuildNewCertificateName("a", -1));
    }

    [Fact]
    public void SCEPChallengeIsRandomUppercaseHex()
    {
        // The argument is the length of the result in characters, not a count of random bytes: 32
        // gives 32 hex digits and 0 gives an empty string.
        var challenge = SCEPChallengeService.CreateChallenge(32);

        Assert.Matches("^[0-9A-F]{32}$", challenge);
        Assert.NotEqual(challenge, SCEPChallengeService.CreateChallenge(32));
        Assert.Equal("", SCEPChallengeService.CreateChallenge(0));
    }

    [Fact]
    public void RotatorBodyHashIsUppercaseSha256OfUtf8Body()
    {
        // A literal pins the result for an empty body. The next lines show that non-ASCII text is
        // hashed as UTF-8 and that line endings are hashed as given, not normalised.
        Assert.Equal("E3B0C44298FC1C149AFBF4C8996FB92427AE41E4649B934CA495991B7852B855", DeviceEnrollmentRotatorTokenFormatService.GetBodyHash(""));
        Assert.Equal(Convert.ToHexString(SHA256.HashData("{\"é\":1}"u8)), DeviceEnrollmentRotatorTokenFormatService.GetBodyHash("{\"é\":1}"));
        Assert.NotEqual(DeviceEnrollmentRotatorTokenFormatService.GetBodyHash("a\n"), DeviceEnrollmentRotatorTokenFormatService.GetBodyHash("a\r\n"));
    }
}
