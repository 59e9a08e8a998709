/*
 * Builds a client-certificate JWT: the certificate thumbprint fills both x5t and kid in the
 * header, and the token is signed RS256 with the certificate's RSA private key, its time window
 * taken from a new CertificateTokenModel.
 */
using ACMELibrary.Models;
using System.Security.Cryptography.X509Certificates;

namespace eldetra.Shared.Services;

public static class EZCACertificateAuthService
{

  /// <summary>
  /// Create a rsa jwt token
  /// </summary>
  /// <param name="clientCertificate">The client certificate</param>
  /// <param name="audience">The audience</param>
  public static CertificateTokenModel CreateRsaJwtToken(X509Certificate2 clientCertificate, string audience = "")
  {
    if (string.IsNullOrWhiteSpace(audience))
    {
      audience = "https://token-audience.example";
    }

    var header = new Dictionary<string, object>
    {
        { "typ", "JWT" },
        { "x5t", clientCertificate.Thumbprint },
        { "kid", clientCertificate.Thumbprint }
    };

    CertificateTokenModel tokenModel = new();

    var payload = new Dictionary<string, object>
    {
        { "aud", audience },
        { "jti", Guid.NewGuid().ToString() },
        { "nbf", (ulong) tokenModel.NotBefore.ToUnixTimeSeconds() },
        { "exp", (ulong) tokenModel.ExpiresOn.ToUnixTimeSeconds() }
    };

    // The token is stored on the same model whose NotBefore and ExpiresOn set nbf and exp, so the
    // returned times match the token's own.
    tokenModel.AccessToken = Jose.JWT.Encode(payload, clientCertificate.GetRSAPrivateKey(), Jose.JwsAlgorithm.RS256, header);

    return tokenModel;

  }
}
