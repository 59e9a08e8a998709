/*
 * Checks whether a certificate is on the same public key as a CSR. It accepts PEM, bare base64,
 * the legacy request label and EC keys, and answers false for another key, a chain, blank text,
 * bad encoding, and a certificate given as the CSR. TestCertificates supplies each request and the
 * certificate built from it.
 */
using eldetra.Shared.Services;
using System.Security.Cryptography;

namespace Security.Tests.Part004Services;

public class CertificateKeyMatchServiceTests
{
    [Fact]
    public void CertificateIssuedForTheCSRKeyMatches()
    {
        var request = TestCertificates.Request();
        var certificate = TestCertificates.SelfSigned(request);
        var csrPem = request.CreateSigningRequestPem();

        // A certificate built from the request itself is on the CSR's key.
        Assert.True(CertificateKeyMatchService.IsCertificateIssuedForCSR(certificate.ExportCertificatePem(), csrPem));
        // Bare base64 on both sides and the legacy NEW CERTIFICATE REQUEST label are read too.
        Assert.True(CertificateKeyMatchService.IsCertificateIssuedForCSR(
            Convert.ToBase64String(certificate.RawData), Convert.ToBase64String(request.CreateSigningRequest())));
        Assert.True(CertificateKeyMatchService.IsCertificateIssuedForCSR(
            certificate.ExportCertificatePem(), csrPem.Replace("CERTIFICATE REQUEST", "NEW CERTIFICATE REQUEST")));
        // An EC key is compared the same way.
        var ecRequest = TestCertificates.Request(key: ECDsa.Create(ECCurve.NamedCurves.nistP256));
        Assert.True(CertificateKeyMatchService.IsCertificateIssuedForCSR(
            TestCertificates.SelfSigned(ecRequest).ExportCertificatePem(), ecRequest.CreateSigningRequestPem()));
    }

    [Fact]
    public void OtherKeyChainBlankOrGarbageDoesNotMatch()
    {
        var request = TestCertificates.Request();
        var certificatePem = TestCertificates.SelfSigned(request).ExportCertificatePem();
        var csrPem = request.CreateSigningRequestPem();
        var otherCertificatePem = TestCertificates.SelfSigned(TestCertificates.Request()).ExportCertificatePem();
        var ecCertificatePem = TestCertificates.SelfSigned(TestCertificates.Request(key: ECDsa.Create())).ExportCertificatePem();

        // A certificate from a second request has a different key, so it does not match.
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR(otherCertificatePem, csrPem));
        // A certificate on an EC key does not match the first request's CSR.
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR(ecCertificatePem, csrPem));
        // A chain is refused even when its first certificate matches.
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR(certificatePem + "\n" + otherCertificatePem, csrPem));
        // Blank or unreadable input on either side gives false instead of an exception. Each line
        // covers a blank CSR, an empty certificate, plain text, a PEM with a bad body and base64
        // that is not a CSR.
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR(certificatePem, " "));
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR("", csrPem));
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR("not a certificate", csrPem));
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR("-----BEGIN CERTIFICATE-----\n!!!\n-----END CERTIFICATE-----", csrPem));
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR(certificatePem, "bm90IGEgY3Ny"));
        // A certificate given where the CSR belongs is not read as a CSR.
        Assert.False(CertificateKeyMatchService.IsCertificateIssuedForCSR(certificatePem, certificatePem));
        // A null certificate string gives false and a null out value.
        Assert.False(CertificateKeyMatchService.TryReadSingleCertificate(null!, out var read));
        Assert.Null(read);
    }
}
