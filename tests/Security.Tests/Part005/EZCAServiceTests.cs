/*
 * Runs EZCAService over HttpServiceV2 with a fake handler, so each test sets the HTTP answer and
 * reads back the requests sent. On success one POST goes out with the bearer token and the request
 * as JSON, and the CA's result is passed back. An HTTP 403 becomes a user error carrying the body
 * text. A handler exception becomes a generic error message that leaves out the exception's own
 * text.
 */
using System.Net;
using System.Text.Json;
using eldetra.Shared.Models;
using LocalClientSharedServices.Services;
using Microsoft.Extensions.Logging.Abstractions;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part005;

public class EZCAServiceTests
{
    private static (EZCAService, FakeHandler) Make(Func<HttpRequestMessage, HttpResponseMessage> answer)
    {
        var handler = new FakeHandler(answer);
        var http = new HttpServiceV2(NullLogger<HttpServiceV2>.Instance, new FakeHttpClientFactory(handler));
        return (new EZCAService(NullLogger<EZCAService>.Instance, http), handler);
    }

    [Fact]
    public async Task SelfServiceRequestPostsToTheCA()
    {
        var (svc, h) = Make(_ => FakeHandler.Json("{\"Success\":true,\"Message\":\"-----BEGIN CERTIFICATE-----\"}"));

        var result = await svc.RequestSelfServiceCertificateAsync("https://ca.example/", "tok", new SelfServiceCertRequest { CSR = "csr-pem", CertificateName = "laptop" });

        Assert.True(result.Value.Success);
        Assert.Equal("-----BEGIN CERTIFICATE-----", result.Value.Message);
        var sent = Assert.Single(h.Requests);
        Assert.Equal(HttpMethod.Post, sent.Method);
        // The trailing slash of the base URL is not doubled when the route is appended.
        Assert.Equal("https://ca.example/api/CA/CreateSelfServiceCert", sent.Url);
        Assert.Equal("Bearer tok", sent.Auth);
        using var body = JsonDocument.Parse(sent.Body!);
        Assert.Equal("csr-pem", body.RootElement.GetProperty("CSR").GetString());
        Assert.Equal("laptop", body.RootElement.GetProperty("CertificateName").GetString());
    }

    [Fact]
    public async Task FailuresComeBackAsFailedResults()
    {
        var (denied, _) = Make(_ => FakeHandler.Json("not allowed", HttpStatusCode.Forbidden));
        // A scheme-less base URL still reaches the handler, since the error text comes from its
        // body.
        var error = Assert.IsType<UserErrorInformationException>((await denied.RequestSelfServiceCertificateAsync("ca.example", "tok", new())).Error);
        Assert.StartsWith("not allowed", error.Message);

        var (broken, _) = Make(_ => throw new InvalidOperationException("socket detail"));
        var result = await broken.RequestSelfServiceCertificateAsync("ca.example", "tok", new());
        Assert.Equal("Error requesting self service certificates", result.Error!.Message);
    }
}
