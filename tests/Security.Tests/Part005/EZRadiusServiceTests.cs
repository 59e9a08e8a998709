/*
 * Exercises each EZRadiusService call against a fake HTTP handler, checking its method, route,
 * query, token and body, and what it hands back. Client errors (400, 401, 403) become user errors.
 * Answers whose Success is false, that are JSON null or that are not JSON come back as failed
 * results, while NotifyNewWifiProfileForDevice still returns the server's message.
 */
using System.Net;
using System.Text.Json;
using EZRadiusCentral.Shared.Models;
using LocalClientSharedServices.Models;
using LocalClientSharedServices.Services;
using Microsoft.Extensions.Logging.Abstractions;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part005;

public class EZRadiusServiceTests
{
    private const string Base = "https://central.example";

    internal static (EZRadiusService, FakeHandler) Make(Func<HttpRequestMessage, HttpResponseMessage> answer)
    {
        var handler = new FakeHandler(answer);
        var http = new HttpServiceV2(NullLogger<HttpServiceV2>.Instance, new FakeHttpClientFactory(handler));
        return (new EZRadiusService(NullLogger<EZRadiusService>.Instance, http), handler);
    }

    /// <summary>
    /// Checks only the latest request, so it must follow the call it checks; a null Auth means no
    /// bearer header was sent.
    /// </summary>
    private static void Sent(FakeHandler h, HttpMethod method, string pathAndQuery, bool withToken, string? body = null)
    {
        var r = h.Requests[^1];
        Assert.Equal(method, r.Method);
        Assert.Equal(Base + pathAndQuery, r.Url);
        Assert.Equal(withToken ? "Bearer tok" : null, r.Auth);
        Assert.Equal(body, r.Body);
    }

    [Fact]
    public async Task EachCallReachesItsRouteAndHandsBackTheAnswer()
    {
        // Routes with a fixed answer; any other route gets a success whose message names its last
        // path segment, so each POST's result shows which route it reached.
        var answers = new Dictionary<string, string>
        {
            ["/api/Health/ClientAdminMessage"] = "[{}]",
            ["/api/Health/Overall"] = "[{\"Success\":true,\"Message\":\"db ok\"}]",
            ["/api/Subscription/GetInstanceUrls"] = "[\"eu.example\",\"us.example\"]",
            ["/api/Wifi/GetMyWifiProfileDetails"] = "[{},{}]",
            ["/api/Wifi/MintAppleProfileDownloadToken"] = "{}",
            ["/api/Health/GetVersionInformation"] = "{}",
            ["/api/Health/Ping"] = "{\"Success\":true,\"Message\":\"pong\"}",
        };
        var (svc, h) = Make(r => FakeHandler.Json(answers.GetValueOrDefault(r.RequestUri!.AbsolutePath,
            "{\"Success\":true,\"Message\":\"got " + r.RequestUri.Segments[^1] + "\"}")));
        // Spaces, http and a trailing slash, yet Sent expects every request under the https Base,
        // so the service trims the URL, uses https and does not double the slash.
        const string url = " http://central.example/ ";

        // Calls that take no token send no Authorization header; the rest send it as a bearer
        // token.
        Assert.Single((await svc.GetAdminHealthMessageAsync(url)).Value);
        Sent(h, HttpMethod.Get, "/api/Health/ClientAdminMessage", false);
        Assert.Equal("db ok", (await svc.GetServerHealthAsync(url)).Value[0].Message);
        Sent(h, HttpMethod.Get, "/api/Health/Overall", false);
        Assert.Equal(new[] { "eu.example", "us.example" }, (await svc.GetInstanceUrlsAsync(url, "tok")).Value);
        Sent(h, HttpMethod.Get, "/api/Subscription/GetInstanceUrls", true);
        Assert.Equal(2, (await svc.GetMyWifiProfileDetailsAsync("apple", url, "tok")).Value.Count);
        Sent(h, HttpMethod.Get, "/api/Wifi/GetMyWifiProfileDetails?profileType=apple", true);
        var profileId = Guid.NewGuid().ToString();
        Assert.IsType<AppleProfileDownloadTokenResponse>((await svc.MintAppleProfileDownloadTokenAsync(url, "tok", profileId)).Value);
        // The body holds the profile ID under the exact property name ProfileId.
        Sent(h, HttpMethod.Post, "/api/Wifi/MintAppleProfileDownloadToken", true, $"{{\"ProfileId\":\"{profileId}\"}}");
        Assert.True((await svc.GetVersionInformationAsync(url, "1.2 beta", "store&web")).IsSuccessful);
        // Query values are escaped: the space becomes %20 and & becomes %26, so "web" cannot start
        // a new parameter.
        Sent(h, HttpMethod.Get, "/api/Health/GetVersionInformation?version=1.2%20beta&installSource=store%26web", false);
        Assert.Equal("pong", (await svc.PingAsync(url)).Value);
        Sent(h, HttpMethod.Get, "/api/Health/Ping", false);

        // A fresh check-in model goes out as {}.
        Assert.Equal("got CheckInClientApp", (await svc.CheckInClientAppAsync(url, "tok", new ClientAppCheckInModel())).Value);
        Sent(h, HttpMethod.Post, "/api/Subscription/CheckInClientApp", true, "{}");
        var action = new CyretroConnectActionBuilder("dev-1", "2.3.0").WithAction("install", true).WithProfileId(profileId).Build();
        Assert.Equal("got SendClientAppAction", (await svc.SendClientAppActionAsync(url, "tok", action)).Value);
        // The body matches JsonSerializer's default output for the action model.
        Sent(h, HttpMethod.Post, "/api/Subscription/SendClientAppAction", true, JsonSerializer.Serialize(action));
        using (var body = JsonDocument.Parse(h.Requests[^1].Body!))
        {
            Assert.Equal("dev-1", body.RootElement.GetProperty("DeviceId").GetString());
            Assert.Equal(profileId, body.RootElement.GetProperty("ProfileId").GetString());
        }
        Assert.Equal("got NotifyNewWifiProfilesForDevice", (await svc.NotifyNewWifiProfileForDeviceAsync(url, "tok", [new()])).Value);
        Sent(h, HttpMethod.Post, "/api/Subscription/NotifyNewWifiProfilesForDevice", true, "[{}]");
        Assert.Equal("got NotifyWifiProfileCertificateExpiringForDevice", (await svc.NotifyWifiProfileCertificateExpiringForDeviceAsync(url, "tok", [new(), new()])).Value);
        Sent(h, HttpMethod.Post, "/api/Subscription/NotifyWifiProfileCertificateExpiringForDevice", true, "[{},{}]");
        // Eleven calls and eleven requests: no call was sent twice.
        Assert.Equal(11, h.Requests.Count);
    }

    /// <summary>
    /// The response carries the WWW-Authenticate header in all three cases, but only 401 and 403
    /// add it to the error text.
    /// </summary>
    [Theory]
    [InlineData(400, false)]
    [InlineData(401, true)]
    [InlineData(403, true)]
    public async Task ClientErrorsFailWithAUserError(int status, bool withHeaders)
    {
        var (svc, h) = Make(_ =>
        {
            var r = FakeHandler.Json("denied", (HttpStatusCode)status);
            r.Headers.Add("WWW-Authenticate", "Bearer realm=\"central\"");
            return r;
        });

        var urls = await svc.GetInstanceUrlsAsync("central.example", "tok");
        var error = Assert.IsType<UserErrorInformationException>(urls.Error);
        Assert.StartsWith("denied", error.Message);
        Assert.Equal(withHeaders, error.Message.Contains("WWW-Authenticate: Bearer realm=\"central\""));
        // The calls that hand back the server's message fail with the same error.
        Assert.IsType<UserErrorInformationException>((await svc.CheckInClientAppAsync("central.example", "tok", new())).Error);
        Assert.IsType<UserErrorInformationException>((await svc.PingAsync("central.example")).Error);
        Assert.Equal(3, h.Requests.Count); // a 4xx is not retried
    }

    [Fact]
    public async Task ServerAnswersThatAreNoSuccess()
    {
        // The lambda captures body, so reassigning it changes every later answer without building
        // a new service.
        var body = "";
        var (svc, _) = Make(_ => FakeHandler.Json(body));

        body = "{\"Success\":false,\"Message\":\"maintenance\"}";
        var ping = await svc.PingAsync("central.example");
        Assert.False(ping.IsSuccessful);
        Assert.Equal("maintenance", ping.Error!.Message);
        // The notify and action calls hand back the server's message even when it says Success=false.
        Assert.Equal("maintenance", (await svc.NotifyNewWifiProfileForDeviceAsync("central.example", "tok", [])).Value);

        // The JSON literal null also fails, as does HTML that is not JSON at all.
        body = "null";
        Assert.False((await svc.GetServerHealthAsync("central.example")).IsSuccessful);
        body = "<html>oops</html>";
        Assert.False((await svc.GetInstanceUrlsAsync("central.example", "tok")).IsSuccessful);
    }
}
