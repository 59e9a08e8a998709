/*
 * Builds the certificates the service tests need: a SHA-256 certificate request for an RSA or
 * ECDSA key, and a self-signed certificate made from it.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Security.Tests.Part004Services;

/// <summary>Makes self-signed certificates and CSRs for the part 004 service tests.</summary>
internal static class TestCertificates
{
    public static CertificateRequest Request(string subject = "CN=device.example.com", AsymmetricAlgorithm? key = null)
    {
        return (key ?? RSA.Create(2048)) switch
        {
            RSA rsa => new CertificateRequest(subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1),
            ECDsa ec => new CertificateRequest(subject, ec, HashAlgorithmName.SHA256),
            _ => throw new ArgumentException("Unsupported key"),
        };
    }

    public static X509Certificate2 SelfSigned(CertificateRequest request)
    {
        // The start date is five minutes in the past, so the certificate is already valid when
        // checked straight away, even with a small clock difference.
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddDays(1));
    }
}
