/*
 * Contract for a single untyped HTTP call whose outcome is an APIResultModel, not a Result.
 */
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Services
{
    public interface IHttpService
    {
        Task<APIResultModel> CallGenericAsync(string url, string jsonPayload, string token, HttpMethod method);
    }
}
