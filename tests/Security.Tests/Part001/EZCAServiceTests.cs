/*
 * Runs IEZCAService against FakePortal, a handler that records each request and replies with a
 * status and body the test can set. Job maps a call name to its expected route, its expected JSON
 * body and a lambda that makes the call. This lets one theory push every call through the same
 * checks: a POST to the route, a body equal to the serialized argument, and a bearer JWT signed
 * with the client certificate. Other tests cover HTTP failures, portal refusals, token reuse per
 * certificate and configuring the endpoint.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using ACMELibrary.Models;
using ACMELibrary.Services;
using Jose;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part001;

public class EZCAServiceTests
{
    // The client certificate as the program gets it: PEM files read by LinuxCertificateService.
    static readonly X509Certificate2 Cert = LoadClientCert();

    /// <summary>
    /// Writes a fresh self-signed certificate and its unencrypted key to temp PEM files and loads
    /// them back, so Cert carries a private key usable for RS256.
    /// </summary>
    static X509Certificate2 LoadClientCert()
    {
        var (certPath, keyPath) = TestCerts.WritePem(TestCerts.Create());
        return new LinuxCertificateService(Options.Create(new EzcaDetailtsOptions { CertificatePath = certPath, PrivateKeyPath = keyPath })).GetCertificate();
    }

    /// <summary>
    /// These fixed JWS fields are serialized with JsonSerializer in the theory and must equal the
    /// body the service posts.
    /// </summary>
    static readonly JsonWebSignature Jws = new() { Protected = "eyJhbGciOiJSUzI1NiJ9", Payload = "eyJ0ZXJtcyI6dHJ1ZX0", Signature = "c2lnbmF0dXJl" };
    static readonly InternalNewACMEAccountReqModel NewAccount = new() { Contact = ["mailto:admin@example.com"], SigningKey = "{\"kty\":\"RSA\"}" };

    /// <summary>
    /// Erases the result type, so Job can hold one delegate type for calls returning string or
    /// APIResultModel. The null-forgiving operator assumes no call returns null.
    /// </summary>
    static async Task<object> Box<T>(Task<T> task) => (await task)!;

    // Each call of IEZCAService: its route and the body it must post.
    static (string Route, object? Body, Func<IEZCAService, Task<object>> Call) Job(string name) => name switch
    {
        "NewAccount" => ("/api/Certificates/NewACMEAccount", NewAccount, s => Box(s.CallNewAccountAsync(NewAccount, Cert))),
        "NewOrder" => ("/api/Certificates/NewACMEOrder", Jws, s => Box(s.CallNewOrderAsync(Jws, Cert))),
        "GetAuthz" => ("/api/Certificates/GetACMEAuthz/authz-7", Jws, s => Box(s.GetAuthzAsync("authz-7", Jws, Cert))),
        "CheckAuth" => ("/api/Certificates/CheckACMEAuth", null, s => Box(s.CheckAuthenticationAsync(Cert))),
        "UpdateAuthz" => ("/api/Certificates/UpdateAuthz/authz-7", new EZCAChallengeRequestModel(), s => Box(s.UpdateAuthzAsync("authz-7", new EZCAChallengeRequestModel(), Cert))),
        "OrderDetails" => ("/api/Certificates/GetACMEOrderDetails/order-9", Jws, s => Box(s.GetOrderDetailsAsync("order-9", Jws, Cert))),
        "AccountOrders" => ("/api/Certificates/GetACMEAccountOrders/acct-3", Jws, s => Box(s.GetAccountOrdersAsync("acct-3", Jws, Cert))),
        "CreateCert" => ("/api/Certificates/GetACMECert/order-9", Jws, s => Box(s.CreateCertificateAsync("order-9", Jws, Cert, "/api/Certificates/GetACMECert/"))),
        "Revoke" => ("/api/Certificates/RevokeACMECert/", Jws, s => Box(s.RevokeCertAsync(Jws, Cert))),
        "ChangeKey" => ("/api/Certificates/ChangeACMEAcctKey/", Jws, s => Box(s.ChangeAccountKeyAsync(Jws, Cert))),
        "Renew" => ("/api/Certificates/RenewCertificate", new CertRenewReqModel(), s => Box(s.RenewEZCACertFromCAAsync(new CertRenewReqModel(), Cert))),
        _ => throw new ArgumentException(name),
    };

    /// <summary>
    /// Gives each test its own portal and service so recorded requests never mix. The base URL ends
    /// in a slash, yet the expected URIs have a single slash before api.
    /// </summary>
    static (IEZCAService Service, FakePortal Portal) Create()
    {
        var portal = new FakePortal();
        return (EZCAService.Create("https://portal.test/", new HttpClient(portal), NullLogger<EZCAService>.Instance), portal);
    }

    /// <summary>
    /// Checks that the bearer token was minted for this certificate. The header must be RS256/JWT
    /// with x5t set to the thumbprint, and the claims must carry the fixed audience, validity
    /// windows and a GUID jti.
    /// </summary>
    static void AssertSignedByClientCert(HttpRequestMessage request)
    {
        Assert.Equal("Bearer", request.Headers.Authorization?.Scheme);
        var token = request.Headers.Authorization!.Parameter!;
        var headers = JWT.Headers(token);
        Assert.Equal("RS256", headers["alg"]);
        Assert.Equal("JWT", headers["typ"]);
        Assert.Equal(Cert.Thumbprint, headers["x5t"]);
        // Decode checks the RS256 signature against the certificate's public key.
        var claims = JWT.Decode<Dictionary<string, object>>(token, Cert.GetRSAPublicKey(), JwsAlgorithm.RS256);
        Assert.Equal("https://ezca.io", claims["aud"].ToString());
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // now is read after the call, so nbf may not be in the future and may lag by at most a
        // minute. For example, a token issued at 1000 passes when now is 1002.
        Assert.InRange(Convert.ToInt64(claims["nbf"]), now - 60, now);
        Assert.InRange(Convert.ToInt64(claims["exp"]), now, now + 3600);
        Assert.True(Guid.TryParse(claims["jti"].ToString(), out _));
    }

    /// <summary>
    /// CheckAuth is the only call with no body; its expected body is null, matching FakePortal's
    /// null for missing content.
    /// </summary>
    [Theory]
    [InlineData("NewAccount")]
    [InlineData("NewOrder")]
    [InlineData("GetAuthz")]
    [InlineData("CheckAuth")]
    [InlineData("UpdateAuthz")]
    [InlineData("OrderDetails")]
    [InlineData("AccountOrders")]
    [InlineData("CreateCert")]
    [InlineData("Revoke")]
    [InlineData("ChangeKey")]
    [InlineData("Renew")]
    public async Task EachCall_PostsToItsRouteWithCertificateJwt_AndReturnsPortalResult(string name)
    {
        var (service, portal) = Create();
        portal.Response = "{\"Success\":true,\"Message\":\"portal answer\"}";
        var job = Job(name);

        var result = await job.Call(service);

        // Some calls return the portal's Message as a plain string and others return an
        // APIResultModel, so both shapes are unwrapped here.
        Assert.Equal("portal answer", result is string s ? s : ((APIResultModel)result).Message);
        Assert.True(result is string || ((APIResultModel)result).Success);
        var (request, body) = Assert.Single(portal.Requests);
        Assert.Equal(HttpMethod.Post, request.Method);
        Assert.Equal("https://portal.test" + job.Route, request.RequestUri!.ToString());
        // Exact string equality with default System.Text.Json options, so any change to property
        // naming or serializer settings in the service fails here.
        Assert.Equal(job.Body == null ? null : JsonSerializer.Serialize(job.Body), body);
        AssertSignedByClientCert(request);
    }

    /// <summary>
    /// CheckAuth and Renew are left out because their failures surface differently;
    /// PortalRefusals_PassThrough_AndRenewThrows covers them.
    /// </summary>
    [Theory]
    [InlineData("NewAccount", "Error creating account, please try again")]
    [InlineData("NewOrder", "Error creating new order, please try again")]
    [InlineData("GetAuthz", "Error getting authz, please try again")]
    [InlineData("UpdateAuthz", "Error updating authz, please try again")]
    [InlineData("OrderDetails", "Error getting order details, please try again")]
    [InlineData("AccountOrders", "Error getting account orders, please try again")]
    [InlineData("CreateCert", "Error getting certificate, please try again")]
    [InlineData("Revoke", "Error revoking certificate, please try again")]
    [InlineData("ChangeKey", "Error changing account key, please try again")]
    public async Task FailedCall_ReturnsAcmeServerInternalError(string name, string detail)
    {
        var (service, portal) = Create();
        // The 502 keeps the default success body, so the status code alone must send the call down
        // the error path.
        portal.Status = HttpStatusCode.BadGateway;

        var result = (APIResultModel)await Job(name).Call(service);

        Assert.False(result.Success);
        // The raw Message is checked for the serverInternal URN, which pins the serialized type
        // string and not only the enum after deserializing.
        Assert.Contains("\"type\":\"urn:ietf:params:acme:error:serverInternal\"", result.Message);
        var error = JsonSerializer.Deserialize<ACMEErrorModel>(result.Message)!;
        Assert.Equal(ErrorType.ServerInternal, error.Type);
        Assert.Equal(detail, error.Detail);
    }

    [Fact]
    public async Task PortalRefusals_PassThrough_AndRenewThrows()
    {
        // One portal answers every call; changing Status and Response partway through changes the
        // answers for the calls that follow.
        var (service, portal) = Create();
        portal.Response = "{\"Success\":false,\"Message\":\"order is not ready\"}";

        var order = (APIResultModel)await Job("NewOrder").Call(service);
        Assert.False(order.Success);
        Assert.Equal("order is not ready", order.Message);
        // Renew turns a Success=false answer into an exception carrying the portal message, while
        // NewOrder returns the same answer unchanged.
        var refused = await Assert.ThrowsAsync<Exception>(() => Job("Renew").Call(service));
        Assert.Equal("order is not ready", refused.Message);

        // A 401 with a non-JSON body: CheckAuth reports a failed result containing the text, and
        // Renew throws with it.
        portal.Status = HttpStatusCode.Unauthorized;
        portal.Response = "certificate not trusted";
        var auth = (APIResultModel)await Job("CheckAuth").Call(service);
        Assert.False(auth.Success);
        Assert.Contains("certificate not trusted", auth.Message);
        var failed = await Assert.ThrowsAsync<Exception>(() => Job("Renew").Call(service));
        Assert.Contains("certificate not trusted", failed.Message);
    }

    [Fact]
    public async Task EachCall_IsSignedWithTheCertificateItPasses()
    {
        var (service, portal) = Create();
        var other = TestCerts.Create("CN=renewed-client");

        // The first token must be bound to Cert and the second to other, verifiable with other's
        // key. Because the third call's token is the identical string, tokens are expected to be
        // reused per certificate, not minted on every call.
        await service.CheckAuthenticationAsync(Cert);
        await service.CheckAuthenticationAsync(other);
        await service.CheckAuthenticationAsync(other);

        var tokens = portal.Requests.Select(r => r.Request.Headers.Authorization!.Parameter!).ToList();
        Assert.Equal(Cert.Thumbprint, JWT.Headers(tokens[0])["x5t"]);
        Assert.Equal(other.Thumbprint, JWT.Headers(tokens[1])["x5t"]);
        JWT.Decode(tokens[1], other.GetRSAPublicKey(), JwsAlgorithm.RS256);
        Assert.Equal(tokens[1], tokens[2]);
    }

    [Theory]
    [InlineData("https://ca.example.test/", "https://ca.example.test")]
    [InlineData(null, "https://portal.ezca.io")]
    public async Task ConfiguredService_UsesEZCADetailsEndpoint(string? endpoint, string baseUrl)
    {
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["EZCADetails:Endpoint"] = endpoint }).Build();
        var portal = new FakePortal();
        // Unlike Create, this constructor reads the base URL from IConfiguration under
        // EZCADetails:Endpoint.
        IEZCAService service = new EZCAService(NullLogger<EZCAService>.Instance, config, new HttpClient(portal));

        var result = (APIResultModel)await Job("NewOrder").Call(service);

        Assert.True(result.Success);
        var (request, _) = Assert.Single(portal.Requests);
        Assert.Equal(baseUrl + "/api/Certificates/NewACMEOrder", request.RequestUri!.ToString());
        AssertSignedByClientCert(request);
    }
}
