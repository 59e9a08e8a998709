/*
 * Asks a certificate server to issue a self-service certificate by posting the request as JSON
 * through the shared HTTP service, after normalizing the address to HTTPS. Any exception is logged
 * and turned into a failed Result instead of propagating to the caller.
 */
using eldetra.Shared.Models;
using DotNext;
using Microsoft.Extensions.Logging;
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Services;

public class EZCAService : IEZCAService
{
    private readonly ILogger<EZCAService> _logger;
    private readonly IHttpServiceV2 _httpService;

    public EZCAService(ILogger<EZCAService> logger, IHttpServiceV2 httpService)
    {
        _logger = logger;
        _httpService = httpService;
    }

    public async Task<Result<APIResultModel>> RequestSelfServiceCertificateAsync(string url, string token, SelfServiceCertRequest certRequest, CancellationToken cancellationToken = default)
    {
        try
        {
            return await _httpService.PostJsonAsync<SelfServiceCertRequest, APIResultModel>(CleanUrl(url) + "/api/CA/CreateSelfServiceCert", token, certRequest, cancellationToken);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error requesting self service certificates");
            // The caught exception goes only to the log; callers receive this generic one.
            return new(new Exception("Error requesting self service certificates"));
        }
    }

    private static string CleanUrl(string url)
    {
        return "https://" + url.Trim(['/', ' ']).Replace("http://", "").Replace("https://", "");
    }
}
