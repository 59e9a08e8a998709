/*
 * Typed JSON HTTP contract: a TRequest goes out with a token, and a TResponse comes back inside a
 * DotNext Result.
 */
using DotNext;

namespace LocalClientSharedServices.Services
{
    public interface IHttpServiceV2
    {
        /// <summary>
        /// A GET here also takes a request object.
        /// </summary>
        Task<Result<TResponse>> GetJsonAsync<TRequest, TResponse>(string url, string token, TRequest request, CancellationToken cancellationToken = default);
        Task<Result<TResponse>> PostJsonAsync<TRequest, TResponse>(string url, string token, TRequest request, CancellationToken cancellationToken = default);
    }
}
