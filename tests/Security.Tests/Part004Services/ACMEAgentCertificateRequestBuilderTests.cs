/*
 * Checks how certificate requests for an ACME agent are built from a template. It covers which
 * single EKU the request takes, the request for the agent's HTTPS URL, joining a chain into PEM,
 * and which EKUs go into the CSR. A request is null when the template cannot supply the EKU it
 * needs.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;

namespace Security.Tests.Part004Services;

public class ACMEAgentCertificateRequestBuilderTests
{
    private const string ServerAuth = "1.3.6.1.5.5.7.3.1";
    private const string ClientAuth = "1.3.6.1.5.5.7.3.2";

    /// <summary>
    /// The template has fixed CA and template IDs and a 90-day lifetime, with the given EKUs and
    /// custom EKUs.
    /// </summary>
    private static TemplateDetailsModel Template(string[] ekus, params string[] customEKUs)
    {
        return new TemplateDetailsModel
        {
            CAID = "ca", TemplateID = "template", MaxCertLifeDays = 90,
            EKUs = [.. ekus], CustomEKUs = [.. customEKUs.Select(oid => new EKUModel(oid, "Custom"))],
        };
    }

    /// <summary>
    /// Rows: no EKUs or the any-EKU OID allow client authentication. Client is preferred when both
    /// are listed, server is used when client is absent, and a template with neither gives no
    /// request.
    /// </summary>
    [Theory]
    [InlineData(new string[0], ClientAuth)]
    [InlineData(new[] { "2.5.29.37.0" }, ClientAuth)]
    [InlineData(new[] { ServerAuth, ClientAuth }, ClientAuth)]
    [InlineData(new[] { ServerAuth, "1.3.6.1.5.5.7.3.3" }, ServerAuth)]
    [InlineData(new[] { "1.3.6.1.5.5.7.3.3" }, null)]
    public void AgentRequestTakesClientThenServerAuthentication(string[] templateEKUs, string? expectedEKU)
    {
        var request = ACMEAgentCertificateRequestBuilder.Build(Template(templateEKUs), "agent01.corp.example");

        if (expectedEKU == null)
        {
            Assert.Null(request);
            return;
        }
        Assert.NotNull(request);
        Assert.Equal([expectedEKU], request.EKUs);
        Assert.Equal("CN=agent01.corp.example", request.SubjectName);
        // The host name is both the CN and the single SAN, which carries type code 2.
        Assert.Equal(new SubjectAltValue("agent01.corp.example", 2), Assert.Single(request.SubjectAltNames));
        Assert.Equal(["Digital Signature", "Key Encipherment"], request.KeyUsages);
        // CA, template and validity days come straight from the template.
        Assert.Equal(("ca", "template", 90), (request.CAID, request.TemplateID, request.ValidityInDays));
    }

    [Fact]
    public void HTTPSRequestForADnsHostOfTheAgentURL()
    {
        // The URL is trimmed, and its port and path are dropped. The host is lowercased and its
        // non-ASCII label becomes punycode.
        var request = ACMEAgentCertificateRequestBuilder.BuildHTTPSCertificateRequest(Template([ServerAuth]), " https://Agent.Bücher.example:8443/acme ");

        Assert.NotNull(request);
        Assert.Equal("CN=agent.xn--bcher-kva.example", request.SubjectName);
        Assert.Equal("agent.xn--bcher-kva.example", Assert.Single(request.SubjectAltNames).ValueSTR);
        Assert.Equal([ServerAuth], request.EKUs);
        Assert.NotNull(ACMEAgentCertificateRequestBuilder.BuildHTTPSCertificateRequest(Template([]), "https://agent.example"));
        Assert.NotNull(ACMEAgentCertificateRequestBuilder.BuildHTTPSCertificateRequest(Template(["2.5.29.37.0"]), "https://agent.example"));

        // A template allowing only client authentication cannot issue an HTTPS request.
        Assert.Null(ACMEAgentCertificateRequestBuilder.BuildHTTPSCertificateRequest(Template([ClientAuth]), "https://agent.example"));
        // IPv4 and IPv6 hosts give null, because only a DNS host is accepted. Text that is not a
        // URL throws ArgumentException.
        Assert.Null(ACMEAgentCertificateRequestBuilder.BuildHTTPSCertificateRequest(Template([]), "https://10.0.0.5:8443"));
        Assert.Null(ACMEAgentCertificateRequestBuilder.BuildHTTPSCertificateRequest(Template([]), "https://[::1]/"));
        Assert.Throws<ArgumentException>(() => ACMEAgentCertificateRequestBuilder.BuildHTTPSCertificateRequest(Template([]), "no url here"));
    }

    [Fact]
    public void ChainPEMJoinsLeafIssuingAndRoot()
    {
        // Each part is trimmed and ended with a single newline. A blank issuing certificate is
        // skipped, and an empty leaf throws.
        Assert.Equal("leaf\nissuing\nroot\n", ACMEAgentCertificateRequestBuilder.BuildCertificateChainPEM(new CertificateCreatedResponse(" leaf\n", "issuing\r\n", "\nroot")));
        Assert.Equal("leaf\nroot\n", ACMEAgentCertificateRequestBuilder.BuildCertificateChainPEM(new CertificateCreatedResponse("leaf", " ", "root")));
        Assert.Equal("leaf\n", ACMEAgentCertificateRequestBuilder.BuildCertificateChainPEM(new CertificateCreatedResponse("leaf")));
        Assert.Throws<ArgumentException>(() => ACMEAgentCertificateRequestBuilder.BuildCertificateChainPEM(new CertificateCreatedResponse("")));
    }

    [Fact]
    public void CSREKUsAreTheKnownOnesSelectedInListOrder()
    {
        var request = new CertificateCreateRequestV2Model { EKUs = [ClientAuth, "1.2.3.4", ServerAuth] };

        var ekus = ACMEAgentCertificateRequestBuilder.GetCSREKUs(request);

        // Only known EKUs are kept, in the known list's order, so the unknown OID is dropped and
        // server comes before client.
        Assert.Equal([ServerAuth, ClientAuth], ekus.Select(eku => eku.Oid));
        Assert.All(ekus, eku => Assert.True(eku.Selected));
        Assert.Equal("Server Authentication", ekus[0].FriendlyName);
        var agentRequest = ACMEAgentCertificateRequestBuilder.Build(Template(["1.3.6.1.5.5.7.3.3", ServerAuth]), "a")!;
        // An agent request from a code-signing-plus-server template carries only server
        // authentication into the CSR.
        Assert.Equal([ServerAuth], ACMEAgentCertificateRequestBuilder.GetCSREKUs(agentRequest).Select(eku => eku.Oid));
    }
}
