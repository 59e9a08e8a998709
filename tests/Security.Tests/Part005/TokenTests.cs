/*
 * Checks that TokenResponse reads the user name and email from an access token's payload. It also
 * checks that a UserTokenInfo built from a sign-in result, or from a JSON round-trip, compares
 * users by object id alone.
 */
using System.Text.Json;
using LocalClientSharedServices.Models;
using Microsoft.Identity.Client;

namespace Security.Tests.Part005;

public class TokenTests
{
    /// <summary>
    /// Builds an unsigned token from a fixed header segment, the payload in base64url without
    /// padding, and a dummy signature segment.
    /// </summary>
    private static string Jwt(string payload) =>
        "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(payload)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".sig";

    private sealed record Account(string Username, string Environment, AccountId HomeAccountId) : IAccount;

    [Theory]
    [InlineData("{\"name\":\"Ada ???\",\"unique_name\":\"ada@example.com\"}", "Ada ???", "ada@example.com")]
    [InlineData("{\"given_name\":\"Ada\",\"family_name\":\"Byron\",\"unique_name\":\"live.com#ada\"}", "Ada Byron", null)]
    [InlineData("{\"given_name\":\"Ada\",\"unique_name\":\"\"}", null, null)]
    public void ReadsTheUserFromTheAccessToken(string payload, string? username, string? email)
    {
        var token = new TokenResponse { AccessToken = Jwt(payload) };
        Assert.Equal(username, token.Username);
        Assert.Equal(email, token.Email);
    }

    [Fact]
    public void SignInResultGivesAUserKnownByObjectId()
    {
        var expires = DateTimeOffset.UtcNow.AddHours(1);
        // The home account id carries the object id oid-1, which the equality checks below match.
        var auth = new AuthenticationResult(Jwt("{\"name\":\"Ada\",\"unique_name\":\"ada@example.com\"}"), false, "uid", expires, expires, "tid-1",
            new Account("ada@example.com", "login.example", new AccountId("oid-1.tid-1", "oid-1", "tid-1")), null, ["scope"], Guid.NewGuid());

        var user = new UserTokenInfo(new TokenResponse(auth), true);

        Assert.True(user.Equals(new UserTokenInfo("Someone", "x@example.com", "oid-1", false)));
        Assert.False(user.Equals(new UserTokenInfo("Ada", "ada@example.com", "oid-2", true)));
        // Users that compare equal also hash alike, so the set keeps one.
        Assert.Single(new HashSet<UserTokenInfo> { user, new UserTokenInfo("Someone", "x@example.com", "oid-1", false) });

        // After a JSON round-trip, a user with a null object id does not match, and Equals(null)
        // returns false instead of throwing.
        var stored = new UserTokenInfo(JsonSerializer.Deserialize<TokenResponse>(JsonSerializer.Serialize(new TokenResponse(auth)))!);
        Assert.False(stored.Equals(new UserTokenInfo("Bob", "bob@example.com", null!, false)));
        Assert.False(stored.Equals(null));
    }
}
