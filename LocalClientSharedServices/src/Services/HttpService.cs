/*
 * Sends a request with an optional JSON body and Bearer token, then wraps the reply in an
 * APIResultModel holding the raw body and a success flag. CallGenericAsync runs SendMessageAsync
 * under a retry policy, so transient errors and the listed status codes are tried again before the
 * last response is read. Exceptions that survive the retries are logged and replaced by a generic
 * failed result, so callers get a result instead of an exception.
 */
using Microsoft.Extensions.Logging;
using Polly;
using Polly.Retry;
using SSHManWeb.Shared.Models;
using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace LocalClientSharedServices.Services;

public class HttpService(ILogger<HttpService> logger, IHttpClientFactory httpClientFactory) : IHttpService
{
    private readonly ILogger _logger = logger;
    private readonly IHttpClientFactory _httpClientFactory = httpClientFactory;
    /// <summary>
    /// Waits 2, 4 and then 8 seconds between attempts, allowing up to four attempts in total. If
    /// the last attempt still gets a listed status, that response is returned and read normally.
    /// </summary>
    private readonly AsyncRetryPolicy<HttpResponseMessage> _retryPolicy =
        Policy.Handle<HttpRequestException>()
           .OrInner<TaskCanceledException>()
           .OrResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains(r.StatusCode))
           .WaitAndRetryAsync(new[]
           {
                TimeSpan.FromSeconds(2),
                TimeSpan.FromSeconds(4),
                TimeSpan.FromSeconds(8)
           });

    public async Task<APIResultModel> CallGenericAsync(string url, string jsonPayload, string token, HttpMethod method)
    {
        var apiResult = new APIResultModel();
        try
        {
            // The lambda calls SendMessageAsync again on every attempt, building a fresh
            // HttpRequestMessage each time; HttpClient will not send the same request message
            // twice.
            var response = await _retryPolicy.ExecuteAsync(async () => await SendMessageAsync(url, jsonPayload, token, method));
            // Message holds the body whether or not the status was 2xx, so error bodies reach the
            // caller.
            apiResult.Message = await response.Content.ReadAsStringAsync();
            apiResult.Success = response.IsSuccessStatusCode;


            // For 401 and 403, each response header is appended as one "Key: values" line, so the
            // server's authentication headers appear in the message.
            if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
            {
                var responseHeaders = response.Headers.Aggregate("", (current, header) => current + $"{header.Key}: {string.Join(", ", header.Value)}\n");
                apiResult.Message += "\nHeaders:\n" + responseHeaders;
            }

        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "error calling API");
            apiResult.Success = false;
            apiResult.Message = "Error contacting server, please try again later";
        }
        return apiResult;
    }

    private async Task<HttpResponseMessage> SendMessageAsync(string url, string jsonPayload, string token, HttpMethod method)
    {
        var requestMessage = new HttpRequestMessage(method, url);
        if (!string.IsNullOrWhiteSpace(jsonPayload))
        {
            requestMessage.Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
        }

        if (!string.IsNullOrWhiteSpace(token))
        {
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        using var client = _httpClientFactory.CreateClient();

        return await client.SendAsync(requestMessage);
    }

    /// <summary>
    /// Only these statuses are retried; other 4xx codes such as 400 or 404 are returned at once.
    /// TooManyRequests is 429.
    /// </summary>
    private static readonly HttpStatusCode[] httpStatusCodesWorthRetrying =
    [
       HttpStatusCode.RequestTimeout, // 408
       HttpStatusCode.InternalServerError, // 500
       HttpStatusCode.BadGateway, // 502
       HttpStatusCode.ServiceUnavailable, // 503
       HttpStatusCode.GatewayTimeout, // 504
       HttpStatusCode.TooManyRequests
    ];

}
