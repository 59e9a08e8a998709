/*
 * Contract for calls to a remote service whose base url is passed in on every call, with each call
 * reporting its outcome as a DotNext Result. Health, version and ping calls carry no token, and
 * the other calls take one. Only the two health queries and the version query have no
 * CancellationToken.
 */
using DotNext;
using EZRadiusCentral.Shared.Models;
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Services
{
    public interface IEZRadiusService
    {
        Task<Result<List<ClientHealthMessageModel>>> GetAdminHealthMessageAsync(string url);
        Task<Result<List<APIResultModel>>> GetServerHealthAsync(string url);
        Task<Result<List<string>>> GetInstanceUrlsAsync(string url, string token, CancellationToken cancellationToken = default);
        Task<Result<List<WifiProfileDetailsModel>>> GetMyWifiProfileDetailsAsync(string profileType, string url, string token, CancellationToken cancellationToken = default);
        Task<Result<AppleProfileDownloadTokenResponse>> MintAppleProfileDownloadTokenAsync(string url, string token, string profileId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Sends the caller's version and install source as plain strings, with no token.
        /// </summary>
        Task<Result<VersionInformationResponseModel>> GetVersionInformationAsync(string url, string version, string installSource);
        Task<Result<string>> PingAsync(string url, CancellationToken cancellationToken = default);
        Task<Result<string>> CheckInClientAppAsync(string url, string token, ClientAppCheckInModel checkInModel, CancellationToken cancellationToken = default);
        Task<Result<string>> SendClientAppActionAsync(string url, string token, CyretroConnectActionModel cyretroConnectAction, CancellationToken cancellationToken = default);
        /// <summary>
        /// Both notify methods take a list, so several device entries go in one call.
        /// </summary>
        Task<Result<string>> NotifyNewWifiProfileForDeviceAsync(string url, string token, List<WifiProfileForDeviceModel> profileForDeviceModel, CancellationToken cancellationToken = default);
        Task<Result<string>> NotifyWifiProfileCertificateExpiringForDeviceAsync(string url, string token, List<WifiProfileCertificateForDeviceModel> certForDeviceModel, CancellationToken cancellationToken = default);
    }
}
