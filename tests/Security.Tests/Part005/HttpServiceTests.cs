/*
 * Runs HttpService and HttpServiceV2 against FakeHandler and checks the recorded requests to see
 * what was sent. The tests cover retrying after a 503, the bearer header and body on every
 * attempt, and how failures and an empty token or body become result messages.
 */
using System.Net;
using LocalClientSharedServices.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Security.Tests.Part005;

public class HttpServiceTests
{
    /// <summary>
    /// Returns the handler along with the service, so a test can build a second service on the same
    /// handler and read one shared log.
    /// </summary>
    private static (HttpService, FakeHandler) Make(Func<HttpRequestMessage, HttpResponseMessage> answer)
    {
        var handler = new FakeHandler(answer);
        return (new HttpService(NullLogger<HttpService>.Instance, new FakeHttpClientFactory(handler)), handler);
    }

    [Fact] // Each retry policy waits 2 s before the second attempt.
    public async Task RetriesA503ThenHandsBackTheAnswer()
    {
        var calls = 0;
        // Odd-numbered calls get a 503 and even ones succeed. Each service call therefore sees a
        // 503 followed by a success: calls 1 and 2 serve the V2 post, and calls 3 and 4 serve the
        // put.
        var (svc, h) = Make(_ => ++calls % 2 == 1 ? FakeHandler.Json("busy", HttpStatusCode.ServiceUnavailable) : FakeHandler.Json("{\"id\":7}"));
        var v2 = new HttpServiceV2(NullLogger<HttpServiceV2>.Instance, new FakeHttpClientFactory(h));

        var posted = await v2.PostJsonAsync<string[], Dictionary<string, int>>("https://api.example/items/7", "tok", ["x"]);
        Assert.Equal(7, posted.Value["id"]);
        Assert.Equal(2, h.Requests.Count);
        Assert.All(h.Requests, r => Assert.Equal((HttpMethod.Post, "Bearer tok", "[\"x\"]"), (r.Method, r.Auth, r.Body)));
        // The counter is not reset, but it stands at 2, which is even, so the put again starts
        // with a 503.
        h.Requests.Clear();

        var result = await svc.CallGenericAsync("https://api.example/items/7", "{\"name\":\"x\"}", "tok", HttpMethod.Put);

        Assert.True(result.Success);
        Assert.Equal("{\"id\":7}", result.Message);
        Assert.Equal(2, h.Requests.Count);
        Assert.All(h.Requests, r =>
        {
            Assert.Equal(HttpMethod.Put, r.Method);
            Assert.Equal("https://api.example/items/7", r.Url);
            Assert.Equal("Bearer tok", r.Auth);
            Assert.Equal("{\"name\":\"x\"}", r.Body);
        });
    }

    [Fact]
    public async Task FailuresAndEmptyRequests()
    {
        var (svc, h) = Make(_ =>
        {
            var r = FakeHandler.Json("who are you", HttpStatusCode.Unauthorized);
            r.Headers.Add("WWW-Authenticate", "Bearer");
            return r;
        });
        // The empty token and empty body go out as no Authorization header and no content, and the
        // 401 is not retried, so exactly one request is recorded.
        var denied = await svc.CallGenericAsync("https://api.example/items", "", "", HttpMethod.Delete);
        Assert.False(denied.Success);
        // On a failure status the message is the body, then a Headers line, then one "name: value"
        // line for each response header, with every line ending in a newline.
        Assert.Equal("who are you\nHeaders:\nWWW-Authenticate: Bearer\n", denied.Message);
        var sent = Assert.Single(h.Requests);
        Assert.Null(sent.Auth);
        Assert.Null(sent.Body);

        // The exception's own text does not reach the caller; the result carries only a fixed
        // message.
        var (broken, _) = Make(_ => throw new InvalidOperationException("socket detail"));
        var failed = await broken.CallGenericAsync("https://api.example/items", "", "tok", HttpMethod.Get);
        Assert.False(failed.Success);
        Assert.Equal("Error contacting server, please try again later", failed.Message);
    }
}
