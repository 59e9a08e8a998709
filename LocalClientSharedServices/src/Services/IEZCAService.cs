using eldetra.Shared.Models;
using DotNext;
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Services;

public interface IEZCAService
{
    /// <summary>
    /// The url and token are given on each call, so one instance can target any server.
    /// Failures come back as a failed Result, not as a thrown exception.
    /// </summary>
    public Task<Result<APIResultModel>> RequestSelfServiceCertificateAsync(string url, string token, SelfServiceCertRequest certRequest, CancellationToken cancellationToken = default);
}
