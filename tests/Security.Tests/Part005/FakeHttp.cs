/*
 * Replaces the network in tests. FakeHandler records each request's method, absolute URL,
 * Authorization header and body text, then returns whatever the supplied function builds.
 * FakeHttpClientFactory puts that one handler behind every client it creates, so a test can read
 * Requests after a service has run.
 */
using System.Net;
using System.Text;

namespace Security.Tests.Part005;

/// <summary>Stands in for a server in process: answers each request and records what was sent.</summary>
public sealed class FakeHandler(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
{
    public List<(HttpMethod Method, string Url, string? Auth, string? Body)> Requests { get; } = new();

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        Requests.Add((request.Method, request.RequestUri!.AbsoluteUri, request.Headers.Authorization?.ToString(),
            request.Content == null ? null : await request.Content.ReadAsStringAsync(ct)));
        return answer(request);
    }

    public static HttpResponseMessage Json(string body, HttpStatusCode status = HttpStatusCode.OK) =>
        new(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
}

public sealed class FakeHttpClientFactory(HttpMessageHandler handler) : IHttpClientFactory
{
    /// <summary>
    /// With disposeHandler set to false, a service that disposes its client leaves the shared
    /// handler and its Requests log usable.
    /// </summary>
    public HttpClient CreateClient(string name) => new(handler, disposeHandler: false);
}
