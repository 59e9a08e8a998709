using DotNext;
using eldetra.Shared.Models;
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Services
{
    public interface IEZCAService
    {
        /// <summary>
        /// The url and token are given on each call, so one instance can target any server.
        /// </summary>
        Task<Result<APIResultModel>> RequestSelfServiceCertificateAsync(string url, string token, SelfServiceCertRequest certRequest, CancellationToken cancellationToken = default);
    }
}
