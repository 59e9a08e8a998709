/*
 * Checks ACMEValidationService's two account validators with table-driven cases. Each case builds
 * a request model from a comma-separated contact string. It then expects either no error or a
 * specific ErrorType, and for the account validator also a fragment of the detail text. Null
 * requests are checked on their own and must give UnsupportedIdentifier from both validators.
 */
using ACMELibrary.Models;
using ACMELibrary.Services;

namespace Security.Tests.Part001;

public class ACMEValidationServiceTests
{
    // The public EC key of RFC 7517 appendix A.1.
    const string Jwk = "{\"kty\":\"EC\",\"crv\":\"P-256\",\"x\":\"f83OJ3D2xF1Bg8vub9tLe1gHMzV76e8Tus9uPHvRVEU\",\"y\":\"x_FEzRu9m36HLN_tue659LNpXW6pCyStikYjKIWI5a0\"}";

    /// <summary>
    /// RemoveEmptyEntries turns the empty InlineData string into an empty array, which is how the
    /// no-contact cases are written.
    /// </summary>
    static string[] Split(string contacts) => contacts.Split(',', StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// The first case mixes mailto and MAILTO, so the scheme check must ignore case. The fourth
    /// case pairs a valid address with a malformed one, so the error must name the bad contact.
    /// </summary>
    [Theory]
    [InlineData("mailto:admin@example.com,MAILTO:ops@example.org", true, null, null)]
    [InlineData("", true, ErrorType.UnsupportedContact, "At least one")]
    [InlineData("tel:+15551234567", true, ErrorType.UnsupportedContact, "Only email contacts")]
    [InlineData("mailto:admin@example.com,mailto:admin@", true, ErrorType.UnsupportedContact, "Invalid email for contact: mailto:admin@")]
    [InlineData("mailto:admin@example.com", false, ErrorType.UserActionRequired, "terms of service")]
    public void ValidateACMEAccount_AcceptsOrNamesTheFault(string contacts, bool tos, ErrorType? type, string? detail)
    {
        var error = ACMEValidationService.ValidateACMEAccount(new ACMEAccountModel { Contact = Split(contacts), TermsOfServiceAgreed = tos });

        Assert.Equal(type, error?.Type);
        // Detail is matched by substring, so only the fragment that tells the messages apart is
        // pinned.
        if (detail != null) Assert.Contains(detail, error!.Detail);
    }

    /// <summary>
    /// The whitespace key and the non-JWK string both must fail as ServerInternal with the same
    /// detail. The empty-contact row uses a valid key, so contacts are rejected even when the key
    /// is fine.
    /// </summary>
    [Theory]
    [InlineData("mailto:admin@example.com", Jwk, null)]
    [InlineData("", Jwk, ErrorType.UnsupportedContact)]
    [InlineData("mailto:admin@example.com", " ", ErrorType.ServerInternal)]
    [InlineData("mailto:admin@example.com", "not-a-jwk", ErrorType.ServerInternal)]
    public void ValidateInternalNewAcct_AcceptsOrNamesTheFault(string contacts, string key, ErrorType? type)
    {
        var error = ACMEValidationService.ValidateInternalNewAcct(new InternalNewACMEAccountReqModel { Contact = Split(contacts), SigningKey = key });

        Assert.Equal(type, error?.Type);
        if (type == ErrorType.ServerInternal) Assert.Equal("a valid key is required", error!.Detail);
    }

    [Fact]
    public void NullRequests_AreRejected()
    {
        Assert.Equal(ErrorType.UnsupportedIdentifier, ACMEValidationService.ValidateACMEAccount(null)!.Type);
        Assert.Equal(ErrorType.UnsupportedIdentifier, ACMEValidationService.ValidateInternalNewAcct(null)!.Type);
    }
}
