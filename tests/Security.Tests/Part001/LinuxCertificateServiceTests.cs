/*
 * Writes PEM certificate and key files with TestCerts, loads them through LinuxCertificateService
 * and checks the result against the original, with both a plain and an encrypted key file. A
 * second test covers a wrong password, a blank certificate path and the unsupported subject-name
 * lookup.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ACMELibrary.Models;
using ACMELibrary.Services;
using Microsoft.Extensions.Options;

namespace Security.Tests.Part001;

public class LinuxCertificateServiceTests
{
    static LinuxCertificateService Service(string certPath, string? keyPath, string? password) =>
        new(Options.Create(new EzcaDetailtsOptions { CertificatePath = certPath, PrivateKeyPath = keyPath, PrivateKeyPassword = password }));

    [Theory]
    [InlineData(null)]
    [InlineData("s3cret!")]
    public void GetCertificate_LoadsPemCertificateWithItsKey(string? password)
    {
        var original = TestCerts.Create();
        var (certPath, keyPath) = TestCerts.WritePem(original, password);

        var cert = Service(certPath, keyPath, password).GetCertificate();

        Assert.Equal(original.Thumbprint, cert.Thumbprint);
        // Signing with the loaded key and verifying with the original public key proves the
        // private key was attached, not just the certificate's public part.
        var data = new byte[] { 1, 2, 3 };
        var signature = cert.GetRSAPrivateKey()!.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        Assert.True(original.GetRSAPublicKey()!.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
    }

    [Fact]
    public void FaultsAndUnsupportedCalls_Throw()
    {
        var (certPath, keyPath) = TestCerts.WritePem(TestCerts.Create(), "right");

        Assert.ThrowsAny<CryptographicException>(() => Service(certPath, keyPath, "wrong").GetCertificate());
        // GetCertificate is never called here, so the blank path must be rejected by the
        // constructor itself.
        Assert.ThrowsAny<ArgumentException>(() => Service(" ", keyPath, null));
        Assert.Throws<NotImplementedException>(() => Service(certPath, keyPath, "right").GetCertificateBySubjectName("CN=ezca-client"));
    }
}
