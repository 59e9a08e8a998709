/*
 * Forwards account, order, authorization, certificate and key-change requests to a remote HTTP
 * portal. Each request is authenticated with a short-lived RS256 JWT signed by a client
 * certificate's private key. Each public call first runs GetToken, which reuses the cached token
 * unless it is missing, expired, or made for a different certificate. The call then builds a route
 * from the trimmed base address and hands the serialized body to CallGeneric, which attaches the
 * bearer token and turns any non-success status or exception into a failed result. Callers either
 * unwrap the response body as a nested result or replace the message with a serialized error
 * model. LinuxCertificateService supplies client certificates loaded from PEM files.
 */
using ACMELibrary.Models;
using ACMELibrary.Services;
using Jose;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SSHManWeb.Shared.Models;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;

namespace ACMELibrary.Services
{
    // Requests over to the front end to get information from ezca.io
    public class EZCAService : IEZCAService
    {
        private readonly ILogger _logger;

        private readonly HttpClient _httpClient;
        /// <summary>
        /// Cached bearer token shared by every call on this instance; only CreateRsaJwtToken sets
        /// it and GetToken decides when to rebuild it.
        /// </summary>
        private CertificateTokenModel? _token;
        /// <summary>
        /// Thumbprint of the certificate the cached token was signed with; GetToken compares it so
        /// switching certificates forces a new token.
        /// </summary>
        private string? _tokenThumbprint;
        private readonly string _baseUrl;

        /// <summary>
        /// Reads the endpoint from configuration; if the key is absent the null passes through and
        /// the private constructor substitutes its fallback address.
        /// </summary>
        public EZCAService(
          ILogger<EZCAService> logger,
          IConfiguration configuration,
          HttpClient httpClient)
          : this(httpClient, configuration["EZCADetails:Endpoint"]!, logger) { }

        private EZCAService(HttpClient httpClient, string baseUrl, ILogger<EZCAService> logger)
        {
            this._httpClient = httpClient;
            this._baseUrl = baseUrl ?? "https://portal.ezca.io"; // Default if baseUrl is null
            // Routes are appended with a leading slash, so trimming keeps a configured base ending
            // in '/' from producing a double slash in every URL.
            this._baseUrl = this._baseUrl.TrimEnd('/'); // Ensure no trailing slash
            this._logger = logger;
        }

        /// <summary>
        /// Builds an instance from an explicit base address, without going through configuration.
        /// </summary>
        public static EZCAService Create(string baseUrl, HttpClient httpClient, ILogger<EZCAService> logger) =>
            new(httpClient, baseUrl, logger);

        public async Task<APIResultModel> CallNewAccountAsync(InternalNewACMEAccountReqModel request, X509Certificate2 cert)
        {
            // Must run before CallGeneric, which reads the cached token to set the Authorization
            // header.
            this.GetToken(cert);

            var route = _baseUrl + "/api/Certificates/NewACMEAccount";

            var result = await CallGeneric(route, JsonSerializer.Serialize(request), HttpMethod.Post);

            // On failure the message, which holds the HTTP error text, is overwritten with a
            // serialized error model while Success stays false, so callers get JSON they can
            // return as an error body.
            if  (!result.Success){
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error creating account, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }

            // A successful body is itself a serialized APIResultModel, so it is deserialized and
            // returned in place of the transport result, carrying the portal's own success flag
            // and message.
            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }

        public async Task<APIResultModel> CallNewOrderAsync(JsonWebSignature request, X509Certificate2 cert)
        {
            this.GetToken(cert);
            var route = _baseUrl + "/api/Certificates/NewACMEOrder";
            var result = await CallGeneric(route, JsonSerializer.Serialize(request), HttpMethod.Post);
            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error creating new order, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }
            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }

        public async Task<APIResultModel> CheckAuthenticationAsync(X509Certificate2 cert)
        {
            this.GetToken(cert);

            var route = _baseUrl + "/api/Certificates/CheckACMEAuth";

            // Posts with no payload, so CallGeneric sends the request without content.
            var result = await CallGeneric(route, null, HttpMethod.Post);
            // Unlike the other calls, failures are not replaced with an error model: the body is
            // parsed as a nested result when possible, otherwise the transport result, whose
            // message is the exception text on failure, is returned unchanged.
            try
            {
                return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
            }
            catch
            {
                return result;
            }
        }

        public async Task<APIResultModel> GetAuthzAsync(string authzRequest, JsonWebSignature? jwsRequest, X509Certificate2 cert)
        {
            if (string.IsNullOrEmpty(authzRequest))
                throw new ArgumentNullException(nameof(authzRequest));
            if (jwsRequest == null)
                throw new ArgumentNullException(nameof(jwsRequest));

            this.GetToken(cert);

            // The identifier becomes the last route segment, which is why an empty value is
            // rejected above.
            var route = _baseUrl + "/api/Certificates/GetACMEAuthz/" + authzRequest;

            var result = await CallGeneric(route, JsonSerializer.Serialize(jwsRequest), HttpMethod.Post);

            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error getting authz, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }

            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;        
        }

        public async Task<APIResultModel> GetOrderDetailsAsync(string authzRequest, JsonWebSignature jwsRequest, X509Certificate2 cert)
        {
            if (string.IsNullOrEmpty(authzRequest))
                throw new ArgumentNullException(nameof(authzRequest));
            if (jwsRequest == null)
                throw new ArgumentNullException(nameof(jwsRequest));
            this.GetToken(cert);
            var route = _baseUrl + "/api/Certificates/GetACMEOrderDetails/" + authzRequest;
            var result = await CallGeneric(route, JsonSerializer.Serialize(jwsRequest), HttpMethod.Post);
            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error getting order details, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }

            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }

        public async Task<APIResultModel> GetAccountOrdersAsync(string accountID, JsonWebSignature jwsRequest, X509Certificate2 cert)
        {
            if (string.IsNullOrEmpty(accountID))
                throw new ArgumentNullException(nameof(accountID));
            if (jwsRequest == null)
                throw new ArgumentNullException(nameof(jwsRequest));
            this.GetToken(cert);
            var route = _baseUrl + "/api/Certificates/GetACMEAccountOrders/" + accountID;
            var result = await CallGeneric(route, JsonSerializer.Serialize(jwsRequest), HttpMethod.Post);
            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error getting account orders, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }

            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }

        public async Task<APIResultModel> RevokeCertAsync(JsonWebSignature jwsRequest, X509Certificate2 cert)
        {
            if (jwsRequest == null)
                throw new ArgumentNullException(nameof(jwsRequest));
            this.GetToken(cert);
            // This route ends in a slash and takes no identifier; the account and certificate
            // details travel inside the signed payload.
            var route = _baseUrl + "/api/Certificates/RevokeACMECert/";
            var result = await CallGeneric(route, JsonSerializer.Serialize(jwsRequest), HttpMethod.Post);
            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error revoking certificate, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }
            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }
        public async Task<APIResultModel> ChangeAccountKeyAsync(JsonWebSignature jwsRequest, X509Certificate2 cert)
        {
            if (jwsRequest == null)
                throw new ArgumentNullException(nameof(jwsRequest));
            this.GetToken(cert);
            var route = _baseUrl + "/api/Certificates/ChangeACMEAcctKey/";
            var result = await CallGeneric(route, JsonSerializer.Serialize(jwsRequest), HttpMethod.Post);
            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error changing account key, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }
            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }


        /// <summary>Renews a certificate issued by EZCA</summary>
        /// <param name="certReq">Certificate renewal request</param>
        /// <param name="cert">EZCA certificate to sign</param>
        /// <returns>If a success</returns>
        public async Task<string> RenewEZCACertFromCAAsync(CertRenewReqModel certReq, X509Certificate2 cert)
        {
            ArgumentNullException.ThrowIfNull(certReq);
            ArgumentNullException.ThrowIfNull(cert);

            this.GetToken(cert);

            var route = _baseUrl + "/api/Certificates/RenewCertificate";
            var result = await CallGeneric(route, JsonSerializer.Serialize(certReq), HttpMethod.Post);
            // Two levels must succeed, the HTTP call and the nested result in its body; unlike the
            // other methods, either failure is raised as an exception instead of returned.
            if (result.Success)
            {
                // If the body deserializes to null, a failed result carrying the raw body is
                // substituted, which then leads to the throw below.
                var deserializedResult = JsonSerializer.Deserialize<APIResultModel>(result.Message) ?? new APIResultModel(false, $"Error deserializing response: {result.Message}");
                if(deserializedResult.Success)
                {
                    return deserializedResult.Message;
                }
                else
                {
                    // The nested message from the portal becomes the exception text, so callers
                    // see the portal's own reason.
                    throw new Exception(deserializedResult.Message);
                }               
            }
            else
            {
                throw new Exception(result.Message);
            }
        }	

        public async Task<APIResultModel> CreateCertificateAsync(string orderID, JsonWebSignature request, X509Certificate2 cert, string path)
        {
            if (string.IsNullOrEmpty(orderID))
                throw new ArgumentNullException(nameof(orderID));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            this.GetToken(cert);

            // The caller supplies the middle segment, so path must begin with a slash and end
            // where the ID goes; a path ending in '/' with order ID "abc" yields base + path +
            // "abc".
            var route = _baseUrl + path + orderID;

            var result = await CallGeneric(route, JsonSerializer.Serialize(request), HttpMethod.Post);

            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error getting certificate, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }
            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }

        

        public async Task<APIResultModel> UpdateAuthzAsync(string authzRequest, EZCAChallengeRequestModel request, X509Certificate2 cert)
        {
            if (string.IsNullOrEmpty(authzRequest))
                throw new ArgumentNullException(nameof(authzRequest));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            this.GetToken(cert);
            var route = _baseUrl + "/api/Certificates/UpdateAuthz/" + authzRequest;

            var result = await CallGeneric(route, JsonSerializer.Serialize(request), HttpMethod.Post);
            if (!result.Success)
            {
                result.Message = JsonSerializer.Serialize(new ACMEErrorModel
                {
                    Detail = "Error updating authz, please try again",
                    Type = ErrorType.ServerInternal
                });
                return result;
            }
            return JsonSerializer.Deserialize<APIResultModel>(result.Message)!;
        }

        /// <summary>
        /// Never throws for send or status failures; the returned Success mirrors the HTTP status
        /// and Message holds either the body or the error text.
        /// </summary>
        private async Task<APIResultModel> CallGeneric(string url, string? jsonPayload, HttpMethod method)
        {
            APIResultModel returnResults;

            var request = new HttpRequestMessage(method, url);
            try
            {
                // A null or blank payload leaves the request without content.
                if (!string.IsNullOrWhiteSpace(jsonPayload))
                {
                    request.Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
                }

                // Add the access token to the request as a bearer token
                if (_token != null && !string.IsNullOrWhiteSpace(_token.AccessToken))
                {
                    // With no token or a blank one the header is simply omitted and the request is
                    // sent without authorization.
                    request.Headers.Add("Authorization", "Bearer " + _token.AccessToken);
                }


                // Send the request

                var response = await _httpClient.SendAsync(request);
                var isSuccess = response.IsSuccessStatusCode;
                // The body is read regardless of status so that error text from the portal can
                // appear in the failure message.
                var responseString = await response.Content.ReadAsStringAsync();

                returnResults = new APIResultModel(isSuccess, responseString);

                if (!returnResults.Success)
                {
                    // Thrown only to reach the shared catch, so a non-success status and a network
                    // error produce the same shape of failed result, with this prefixed text as
                    // Message.
                    throw new Exception("Error talking to ezca " + returnResults.Message);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error calling front end");
                // Any exception, including network or timeout errors, is logged and turned into a
                // failed result whose message is the exception text.
                returnResults = new APIResultModel(false, ex.Message);
            }
            return returnResults;
        }

        private void GetToken(X509Certificate2 clientCertificate)
        {
            // Example: a token signed with certificate A and not yet expired is reused for another
            // call with A, but a call with certificate B rebuilds it; expiry compares against
            // current UTC time, so a token is reused right up to its ExpiresOn.
            if (_token == null || _token.ExpiresOn < DateTimeOffset.UtcNow || _tokenThumbprint != clientCertificate.Thumbprint)
            {
                // The thumbprint is recorded first, so after this method returns the cached token
                // and the stored thumbprint always refer to the same certificate.
                _tokenThumbprint = clientCertificate.Thumbprint;
                this.CreateRsaJwtToken(clientCertificate);
            }
        }

        private void CreateRsaJwtToken(X509Certificate2 clientCertificate)
        {
            // The x5t header carries the signing certificate's thumbprint alongside the JWT type.
            var headers = new Dictionary<string, object>
            {
                { "typ", "JWT" },
                { "x5t", clientCertificate.Thumbprint }
            };
            // A fresh model is created first because its NotBefore and ExpiresOn values supply the
            // nbf and exp claims below, keeping the cached expiry and the signed claim equal.
            _token = new CertificateTokenModel();

            // Create the payload
            var payload = new Dictionary<string, object>
            {
            { "aud", "https://ezca.io" },
            { "jti", Guid.NewGuid().ToString() },
            { "nbf", (ulong)_token.NotBefore.ToUnixTimeSeconds() },
            { "exp", (ulong)_token.ExpiresOn.ToUnixTimeSeconds() }
            };          
            // RS256 signing uses the certificate's RSA private key, so the certificate passed in
            // must hold an RSA private key; each token also gets a new GUID as its jti claim.
            _token.AccessToken = JWT.Encode(payload, clientCertificate.GetRSAPrivateKey()!, JwsAlgorithm.RS256, headers);
        }
    }

    /// <summary>
    /// Supplies the client certificate used for signing tokens by loading the certificate and its
    /// key from PEM files named in options.
    /// </summary>
    public class LinuxCertificateService : ICertificateService
    {
        private readonly Microsoft.Extensions.Options.IOptions<EzcaDetailtsOptions> _ezcaOptions;
        public LinuxCertificateService(Microsoft.Extensions.Options.IOptions<EzcaDetailtsOptions> ezcaOptions)
        {
            // Construction fails when no certificate path is configured; the password is optional
            // and the key path is not checked here.
            ArgumentException.ThrowIfNullOrWhiteSpace(ezcaOptions.Value.CertificatePath);
            _ezcaOptions = ezcaOptions;
        }
        public X509Certificate2 GetCertificate()
        {
            // A non-blank password selects the encrypted-PEM loader, otherwise the key is read
            // unencrypted; options are read on each call, so every call loads the files again.
            if (!string.IsNullOrWhiteSpace(_ezcaOptions.Value.PrivateKeyPassword))
            {
                return X509Certificate2.CreateFromEncryptedPemFile(_ezcaOptions.Value.CertificatePath, _ezcaOptions.Value.PrivateKeyPassword.AsSpan(), _ezcaOptions.Value.PrivateKeyPath);
            }
            else
            {
                // When PrivateKeyPath is null, .NET reads the private key from the certificate
                // file itself.
                return X509Certificate2.CreateFromPemFile(_ezcaOptions.Value.CertificatePath, _ezcaOptions.Value.PrivateKeyPath);
            }
        }

        public X509Certificate2 GetCertificateBySubjectName(string subjectName)
        {
            throw new NotImplementedException("GetCertificateBySubjectName");
        }
    }
}
