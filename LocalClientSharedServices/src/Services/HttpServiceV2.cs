using Microsoft.Extensions.Logging;
using Polly;
using Polly.Retry;
using SSHManWeb.Shared.Models;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using DotNext;
using System.Text.Json;

namespace LocalClientSharedServices.Services;

public class HttpServiceV2(ILogger<HttpServiceV2> logger, IHttpClientFactory httpClientFactory) : IHttpServiceV2
{
    private readonly ILogger _logger = logger;
    private readonly IHttpClientFactory _httpClientFactory = httpClientFactory;
    /// <summary>
    /// Attempts k = 1, 2 and 3 wait 2^k seconds, which is 2, 4 and 8 seconds, the same schedule as
    /// HttpService.
    /// </summary>
    private readonly AsyncRetryPolicy<HttpResponseMessage> _retryPolicy =
        Policy.Handle<HttpRequestException>()
            .OrInner<TaskCanceledException>()
            .OrResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains(r.StatusCode))
            .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));


    public async Task<Result<TResponse>> GetJsonAsync<TRequest, TResponse>(string url, string token, TRequest request, CancellationToken cancellationToken = default)
    {
        // Cancellation stops the retries. An OperationCanceledException from the token propagates
        // to the caller, and the EZ services' catch turns it into a failed Result.
        var response = await _retryPolicy.ExecuteAsync(
            async (ct) => await SendMessageAsync(url, token, request, HttpMethod.Get, ct), cancellationToken);
        // A retryable status that is still failing after the last attempt reaches this point as a
        // response, not an exception.
        return await HandleMessageAsync<TResponse>(response, cancellationToken);
    }

    public async Task<Result<TResponse>> PostJsonAsync<TRequest, TResponse>(string url, string token, TRequest request, CancellationToken cancellationToken = default)
    {
        var response = await _retryPolicy.ExecuteAsync(
            async (ct) => await SendMessageAsync(url, token, request, HttpMethod.Post, ct), cancellationToken);
        return await HandleMessageAsync<TResponse>(response, cancellationToken);
    }

    private async Task<Result<TResponse>> HandleMessageAsync<TResponse>(HttpResponseMessage responseMessage, CancellationToken cancellationToken = default)
    {
        // The body is read before the status check, so error bodies can be passed on as the
        // exception message.
        var content = await responseMessage.Content.ReadAsStringAsync(cancellationToken);

        if (responseMessage.IsSuccessStatusCode)
        {
            return Deserialize<TResponse>(content);
        }

        // Headers are appended before the 4xx check, so 401 and 403 results include them inside
        // the UserErrorInformationException.
        if (IsAuthenticationError(responseMessage))
        {
            var responseHeaders = responseMessage.Headers.Aggregate("",
                (current, header) => current + $"{header.Key}: {string.Join(", ", header.Value)}\n");
            content += "\nHeaders:\n" + responseHeaders;
        }

        if (IsClientErrorResponse(responseMessage))
        {
            // 4xx responses become UserErrorInformationException, so that callers can tell request
            // problems apart from server or transport failures.
            return new(new UserErrorInformationException(content));
        }

        return new(new Exception(content));
    }

    /// <summary>
    /// Determines whether the HTTP response indicates a client error.
    /// </summary>
    /// <param name="response">The HTTP response to evaluate.</param>
    /// <returns>
    /// True if the response status code is in the 4xx range; otherwise, false.
    /// </returns>
    private static bool IsClientErrorResponse(
        HttpResponseMessage response) =>
        (int)response.StatusCode is >= 400 and < 500;

    /// <summary>
    /// Determines whether the HTTP response indicates an authentication or authorization error.
    /// </summary>
    /// <param name="response">The HTTP response to evaluate.</param>
    /// <returns>
    /// True if the response status code is 401 (Unauthorized) or 403 (Forbidden); otherwise, false.
    /// </returns>
    private static bool IsAuthenticationError(
        HttpResponseMessage response) =>
        response.StatusCode == HttpStatusCode.Unauthorized ||
        response.StatusCode == HttpStatusCode.Forbidden;

    /// <summary>
    /// Safely deserializes JSON content into the specified type, handling null or failed deserialization scenarios.
    /// </summary>
    /// <typeparam name="TResponse">The type to deserialize the content into.</typeparam>
    /// <param name="content">The JSON string to deserialize.</param>
    /// <returns>
    /// A Result<TResponse> containing either:
    /// - The successfully deserialized object
    /// - An exception if deserialization fails or returns null
    /// </returns>
    /// <remarks>
    /// - Catches JSON deserialization exceptions
    /// - Handles null deserialization results
    /// - Logs deserialization errors
    /// - Provides a safe way to deserialize JSON with error handling
    /// </remarks>
    private Result<TResponse> Deserialize<TResponse>(string content)
    {
        try
        {
            // This uses the default serializer options, so property names must match the target
            // type's names exactly, with case-sensitive matching.
            var response = JsonSerializer.Deserialize<TResponse>(content);
            // A body of "null" deserializes to null for reference types and is treated as a
            // failure.
            if (response == null)
            {
                throw new Exception("Deserialization failed");
            }

            return new(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Deserialization failed");
            return new(ex);
        }
    }

    /// <summary>
    /// Asynchronously sends an HTTP request to a specified URL using a generic HTTP client.
    /// </summary>
    /// <typeparam name="TRequest">The type of the request object to be serialized.</typeparam>
    /// <param name="url">The destination URL for the HTTP request.</param>
    /// <param name="token">An optional bearer token for authentication.</param>
    /// <param name="request">The request object to be serialized and sent as the request body. Can be null.</param>
    /// <param name="method">The HTTP method to use for the request (e.g., GET, POST, PUT, DELETE).</param>
    /// <returns>A Task that represents the asynchronous operation, containing the HttpResponseMessage from the request.</returns>
    /// <exception cref="HttpRequestException">Thrown when the HTTP request fails.</exception>
    /// <remarks>
    /// This method handles the core HTTP request logic, including:
    /// - Creating an HttpRequestMessage with the specified URL and method
    /// - Serializing the request object to JSON if provided
    /// - Adding an Authorization header with a Bearer token if a token is provided
    /// </remarks>
    private async Task<HttpResponseMessage> SendMessageAsync<TRequest>(string url, string token, TRequest request, HttpMethod method, CancellationToken cancellationToken = default)
    {
        var requestMessage = new HttpRequestMessage(method, url);
        // A null request sends no body, which is how the GET calls here send a request without
        // content.
        if (request != null)
        {
            // When request is a string, it is serialized as a JSON string literal including its
            // quotes, not sent as raw JSON.
            var jsonPayload = JsonSerializer.Serialize(request);
            if (!string.IsNullOrWhiteSpace(jsonPayload))
            {
                requestMessage.Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
            }
        }

        if (!string.IsNullOrWhiteSpace(token))
        {
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        using var client = _httpClientFactory.CreateClient();

        // A non-success status does not throw; it is returned so that the retry policy can inspect
        // it.
        return await client.SendAsync(requestMessage, cancellationToken);
    }

    /// <summary>
    /// An array of HTTP status codes that are considered worth retrying for transient errors.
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
