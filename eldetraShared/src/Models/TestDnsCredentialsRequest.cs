using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>
/// Request to test DNS challenge credentials in the context of one CA.
/// </summary>
public class TestDnsCredentialsRequest
{
    public TestDnsCredentialsRequest()
    {
    }

    public TestDnsCredentialsRequest(string caID, DnsChallengeCredentials credentials)
    {
        CAID = caID;
        Credentials = credentials;
    }

    /// <summary>
    /// The CA that we are running this test for. This is to pull back the subscription settings, this
    /// is required to test the Azure Identity to make sure we add the tags to the DNS Zone and an application
    /// can use that identity.
    /// </summary>
    [JsonPropertyName("CAID")]
    public string CAID { get; set; } = string.Empty;

    /// <summary>
    /// Credentials we are testing for DNS Challenge and Authorization
    /// </summary>
    [JsonPropertyName("Credentials")]
    public DnsChallengeCredentials? Credentials { get; set; }
}
