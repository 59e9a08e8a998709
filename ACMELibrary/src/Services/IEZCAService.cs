/*
 * Declares the async calls for ACME operations: accounts, orders, authorizations, certificate
 * creation, revocation, key change and renewal. Every call also takes an X509Certificate2.
 */
using ACMELibrary.Models;
using SSHManWeb.Shared.Models;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace ACMELibrary.Services
{
    public interface IEZCAService
    {
        Task<APIResultModel> CallNewAccountAsync(InternalNewACMEAccountReqModel request, X509Certificate2 cert);
        Task<APIResultModel> CallNewOrderAsync(JsonWebSignature jwsRequest, X509Certificate2 cert);
        /// <summary>
        /// Most calls get the client's signed request as a JsonWebSignature; the string argument
        /// names the authorization, order or account.
        /// </summary>
        Task<APIResultModel> GetAuthzAsync(string authzRequest, JsonWebSignature jwsRequest, X509Certificate2 cert);
        Task<APIResultModel> CheckAuthenticationAsync(X509Certificate2 cert);
        /// <summary>
        /// This call takes an EZCAChallengeRequestModel rather than a signed request.
        /// </summary>
        Task<APIResultModel> UpdateAuthzAsync(string authzRequest, EZCAChallengeRequestModel request, X509Certificate2 cert);
        Task<APIResultModel> GetOrderDetailsAsync(string authzRequest, JsonWebSignature jwsRequest, X509Certificate2 cert);
        Task<APIResultModel> GetAccountOrdersAsync(string accountID, JsonWebSignature jwsRequest, X509Certificate2 cert);
        Task<APIResultModel> CreateCertificateAsync(string orderID, JsonWebSignature request, X509Certificate2 cert, string path);
        Task<APIResultModel> RevokeCertAsync(JsonWebSignature jwsRequest, X509Certificate2 cert);
        Task<APIResultModel> ChangeAccountKeyAsync(JsonWebSignature jwsRequest, X509Certificate2 cert);
        /// <summary>
        /// It is the only call that returns a plain string instead of an APIResultModel.
        /// </summary>
        Task<string> RenewEZCACertFromCAAsync(CertRenewReqModel certReq, X509Certificate2 cert);
    }
}
