using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Security.Tests.Part001;

// A self-signed RSA client certificate, and its PEM files for LinuxCertificateService.
static class TestCerts
{
    public static X509Certificate2 Create(string subject = "CN=ezca-client")
    {
        using var rsa = RSA.Create(2048);
        var req = new CertificateRequest(subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
    }

    // Writes cert.pem and key.pem (encrypted PKCS#8 when a password is given) to a new temp dir.
    public static (string CertPath, string KeyPath) WritePem(X509Certificate2 cert, string? password = null)
    {
        var dir = Directory.CreateTempSubdirectory("part001-").FullName;
        var rsa = cert.GetRSAPrivateKey()!;
        var key = password == null
            ? rsa.ExportPkcs8PrivateKeyPem()
            : rsa.ExportEncryptedPkcs8PrivateKeyPem(password, new PbeParameters(PbeEncryptionAlgorithm.Aes256Cbc, HashAlgorithmName.SHA256, 10000));
        var certPath = Path.Combine(dir, "cert.pem");
        var keyPath = Path.Combine(dir, "key.pem");
        File.WriteAllText(certPath, cert.ExportCertificatePem());
        File.WriteAllText(keyPath, key);
        return (certPath, keyPath);
    }
}

// Stands in for the CA portal: records each request and answers with a fixed status and body.
class FakePortal : HttpMessageHandler
{
    public HttpStatusCode Status = HttpStatusCode.OK;
    public string Response = "{\"Success\":true,\"Message\":\"done\"}";
    public List<(HttpRequestMessage Request, string? Body)> Requests = new();

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        Requests.Add((request, request.Content == null ? null : await request.Content.ReadAsStringAsync(ct)));
        return new HttpResponseMessage(Status) { Content = new StringContent(Response) };
    }
}
