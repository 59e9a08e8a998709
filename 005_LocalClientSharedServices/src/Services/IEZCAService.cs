using eldetra.Shared.Models;
using DotNext;
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Services;

public interface IEZCAService
{
    /// <summary>
    /// Failures come back as a failed Result, not as a thrown exception.
    /// </summary>
    public Task<Result<APIResultModel>> RequestSelfServiceCertificateAsync(string url, string token, SelfServiceCertRequest selfServiceCertRequest, CancellationToken cancellationToken = default);
}
