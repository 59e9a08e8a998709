/*
 * Wraps the central server's health, subscription and Wi-Fi endpoints as async methods that return
 * DotNext Results. Each method normalizes the given address with CleanUrl, appends a fixed API
 * path and passes the call to the injected HTTP service, which retries transient failures,
 * deserializes JSON and maps error statuses to failed Results. Exceptions that escape that service
 * are logged and returned as failed Results. Health calls send an empty token, while the
 * subscription and Wi-Fi calls pass the caller's token. No per-server state is kept, so one
 * instance can talk to any server.
 */
using DotNext;
using EZRadiusCentral.Shared.Models;
using Microsoft.Extensions.Logging;
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Services;

public class EZRadiusService : IEZRadiusService
{
    private readonly ILogger<EZRadiusService> _logger;
    /// <summary>
    /// Exceptions this service lets escape, such as a request error after its retries run out, are
    /// caught by each method here.
    /// </summary>
    private readonly IHttpServiceV2 _httpService;

    public EZRadiusService(ILogger<EZRadiusService> logger, IHttpServiceV2 httpService)
    {
        _logger = logger;
        _httpService = httpService;
    }

    public async Task<Result<List<ClientHealthMessageModel>>> GetAdminHealthMessageAsync(string url)
    {
        try
        {
            // The empty token means no Authorization header is sent, and the null request means no
            // body is sent.
            return await _httpService.GetJsonAsync<string, List<ClientHealthMessageModel>>(CleanUrl(url) + "/api/Health/ClientAdminMessage", string.Empty, null);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting admin health message");
            return new(ex);
        }
    }

    public async Task<Result<List<APIResultModel>>> GetServerHealthAsync(string url)
    {
        try
        {
            return await _httpService.GetJsonAsync<string, List<APIResultModel>>(CleanUrl(url) + "/api/Health/Overall", string.Empty, null);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting overall health");
            return new(ex);
        }
    }

    public async Task<Result<List<string>>> GetInstanceUrlsAsync(string url, string token, CancellationToken cancellationToken = default)
    {
        try
        {
            // A non-blank token here becomes a Bearer Authorization header.
            return await _httpService.GetJsonAsync<string, List<string>>(CleanUrl(url) + "/api/Subscription/GetInstanceUrls", token, null, cancellationToken);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting instance URLs");
            return new(ex);
        }
    }

    public async Task<Result<List<WifiProfileDetailsModel>>> GetMyWifiProfileDetailsAsync(string profileType, string url, string token, CancellationToken cancellationToken = default)
    {
        try
        {
            return await _httpService.GetJsonAsync<string, List<WifiProfileDetailsModel>>(CleanUrl(url) + "/api/Wifi/GetMyWifiProfileDetails?profileType=" + profileType, token, null, cancellationToken);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting wifi profile details");
            return new(ex);
        }
    }

    public async Task<Result<AppleProfileDownloadTokenResponse>> MintAppleProfileDownloadTokenAsync(string url, string token, string profileId, CancellationToken cancellationToken = default)
    {
        try
        {
            // The profile id is wrapped in a request record, so it travels as a JSON body rather
            // than in the URL.
            return await _httpService.PostJsonAsync<MintAppleProfileDownloadTokenRequest, AppleProfileDownloadTokenResponse>(
                CleanUrl(url) + "/api/Wifi/MintAppleProfileDownloadToken",
                token,
                new MintAppleProfileDownloadTokenRequest(profileId),
                cancellationToken);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error minting Apple profile download token");
            return new(ex);
        }
    }

    public async Task<Result<VersionInformationResponseModel>> GetVersionInformationAsync(string url, string version, string installSource)
    {
        try
        {
            // Both values are escaped with Uri.EscapeDataString, so characters such as '&' or
            // spaces cannot split the query string.
            return await _httpService.GetJsonAsync<string, VersionInformationResponseModel>($"{CleanUrl(url)}/api/Health/GetVersionInformation?version={Uri.EscapeDataString(version)}&installSource={Uri.EscapeDataString(installSource)}", string.Empty, null);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error getting version information");
            return new(ex);
        }
    }

    public async Task<Result<string>> PingAsync(string url, CancellationToken cancellationToken = default)
    {
        try
        {
            // Two kinds of failure share one path. A failed Result (transport error or non-2xx
            // status) is rethrown, and a reply whose Success flag is false becomes an exception
            // carrying the server's message. Both land in the catch, are logged and come back as a
            // failed Result; only a successful ping returns the server's Message.
            var pingResult = await _httpService.GetJsonAsync<string, APIResultModel>(CleanUrl(url) + "/api/Health/Ping", string.Empty, null, cancellationToken);
            if (!pingResult.IsSuccessful)
            {
                throw pingResult.Error;
            }
            if (!pingResult.Value.Success)
            {
                throw new Exception(pingResult.Value.Message);
            }
            return new(pingResult.Value.Message);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error pinging central");
            return new(ex);
        }
    }


    public async Task<Result<string>> SendClientAppActionAsync(string url, string token, CyretroConnectActionModel cyretroConnectAction, CancellationToken cancellationToken = default)
    {
        try
        {
            var serverResult = await _httpService.PostJsonAsync<CyretroConnectActionModel, APIResultModel>(CleanUrl(url) + "/api/Subscription/SendClientAppAction", token, cyretroConnectAction, cancellationToken);
            // If the HTTP call failed, reading Value below throws the stored error, so control
            // reaches the catch and a failed Result is returned. If HTTP succeeded but the server
            // reports Success false, the problem is only logged, and its Message is still returned
            // as a successful Result.
            if (!serverResult.IsSuccessful || !serverResult.Value.Success)
            {
                _logger.LogError(serverResult.Error, "Error sending client app action");
            }
            // Example: a 503 that persists through all retries yields a failed Result, so this
            // Value read throws and the catch returns the error.
            return new(serverResult.Value.Message);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error sending client app action");
            return new(ex);
        }
    }

    public async Task<Result<string>> CheckInClientAppAsync(string url, string token, ClientAppCheckInModel checkInModel, CancellationToken cancellationToken = default)
    {
        try
        {
            var serverResult = await _httpService.PostJsonAsync<ClientAppCheckInModel, APIResultModel>(CleanUrl(url) + "/api/Subscription/CheckInClientApp", token, checkInModel, cancellationToken);
            // Same handling as SendClientAppActionAsync: HTTP failures end in the catch, while a
            // server-side Success false is logged and its Message returned as success.
            if (!serverResult.IsSuccessful || !serverResult.Value.Success)
            {
                _logger.LogError(serverResult.Error, "Error checking in client app");
            }
            return new(serverResult.Value.Message);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error checking in client app");
            return new(ex);
        }
    }

    public async Task<Result<string>> NotifyNewWifiProfileForDeviceAsync(string url, string token, List<WifiProfileForDeviceModel> profileForDeviceModel, CancellationToken cancellationToken = default)
    {
        try
        {
            // The whole list goes in one request; results are handled as in the check-in call.
            var serverResult = await _httpService.PostJsonAsync<List<WifiProfileForDeviceModel>, APIResultModel>(CleanUrl(url) + "/api/Subscription/NotifyNewWifiProfilesForDevice", token, profileForDeviceModel, cancellationToken);
            if (!serverResult.IsSuccessful || !serverResult.Value.Success)
            {
                _logger.LogError(serverResult.Error, "Error notifying new wifi profile for device");
            }
            return new(serverResult.Value.Message);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error notifying new wifi profile for device");
            return new(ex);
        }
    }

    public async Task<Result<string>> NotifyWifiProfileCertificateExpiringForDeviceAsync(string url, string token, List<WifiProfileCertificateForDeviceModel> certForDeviceModel, CancellationToken cancellationToken = default)
    {
        try
        {
            // One request for the whole list, with the same result handling as the other
            // subscription posts.
            var serverResult = await _httpService.PostJsonAsync<List<WifiProfileCertificateForDeviceModel>, APIResultModel>(CleanUrl(url) + "/api/Subscription/NotifyWifiProfileCertificateExpiringForDevice", token, certForDeviceModel, cancellationToken);
            if (!serverResult.IsSuccessful || !serverResult.Value.Success)
            {
                _logger.LogError(serverResult.Error, "Error notifying wifi profile certificate expiring for device");
            }
            return new(serverResult.Value.Message);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error notifying wifi profile certificate expiring for device");
            return new(ex);
        }
    }

    private static string CleanUrl(string url)
    {
        return "https://" + url.Trim(['/', ' ']).Replace("http://", "").Replace("https://", "");
    }
}
