/*
 * Checks that the static validator returns the exact message for each kind of MSP request. A
 * well-formed request gives "Success", and a null request or a bad field gives a coded error. Each
 * test starts from a valid request built from the shared GUID constants and breaks one field at a
 * time, so each failing assertion pins one check's message. Local helper functions wrap the
 * constructor and the validator call so only the varied arguments show. Messages are compared
 * whole, so a change to any error's wording or code fails these tests.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Security.Tests.Part004Validation;

public class MSPRequestValidationTests
{
    /// <summary>
    /// Well-formed GUID strings used as the valid IDs. WorkerID is also passed as the root CA ID
    /// and as the location ID below and passes there, so those fields accept a GUID.
    /// </summary>
    private const string CAID = "0f8fad5b-d9cb-469f-a165-70867728950e";
    private const string TemplateID = "16fd2706-8baf-433b-82eb-8c7fada847da";
    private const string WorkerID = "886313e1-3b8a-5372-9b90-0c9aee199e5d";

    [Fact]
    public void TemplateRequestsNeedStrictCAAndTemplateIDs()
    {
        Assert.Equal("Success", ELDETRAObjectValidatorService.ValidateMSPTemplateRequest(new MSPTemplateRequest(CAID, TemplateID)).Message);
        // null! silences the nullable warning so the call reaches the validator's own null check,
        // which answers with a message rather than throwing.
        Assert.Equal("Error [E1677]: The template request is missing", ELDETRAObjectValidatorService.ValidateMSPTemplateRequest(null!).Message);
        // A trailing newline after an otherwise valid GUID fails, so the CA ID is matched as
        // given, without trimming; the next case shows a template is likewise named only by its
        // GUID.
        Assert.Equal("Error [E1676]: Invalid CA ID", ELDETRAObjectValidatorService.ValidateMSPTemplateRequest(new MSPTemplateRequest(CAID + "\n", TemplateID)).Message);
        Assert.Equal("Error [E1710]: Invalid template ID", ELDETRAObjectValidatorService.ValidateMSPTemplateRequest(new MSPTemplateRequest(CAID, "SSL Template")).Message);

        Assert.Equal("Success", ELDETRAObjectValidatorService.ValidateMSPTemplateSecretRequest(new MSPTemplateSecretRequest(CAID, TemplateID, SCEPTemplateSecret.DynamicChallengePassword)).Message);
        Assert.Equal("Error [E1708]: The template secret request is missing", ELDETRAObjectValidatorService.ValidateMSPTemplateSecretRequest(null!).Message);
        // Casting 2 to the enum yields a value the validator does not accept as a secret kind,
        // even though the rest of the request is valid.
        Assert.Equal("Error [E1709]: Invalid template secret", ELDETRAObjectValidatorService.ValidateMSPTemplateSecretRequest(new MSPTemplateSecretRequest(CAID, TemplateID, (SCEPTemplateSecret)2)).Message);
        Assert.Equal("Error [E1710]: Invalid template ID", ELDETRAObjectValidatorService.ValidateMSPTemplateSecretRequest(new MSPTemplateSecretRequest(CAID, " " + TemplateID, SCEPTemplateSecret.StaticChallenge)).Message);
    }

    /// <summary>
    /// The data covers both ends of each range: page size 1 to 4000, and page number from 0 up to a
    /// cap. At size 4000, 536870 × 4000 = 2,147,480,000 fits in an int (largest 2,147,483,647),
    /// while 600000 × 4000 would not.
    /// </summary>
    [Theory]
    [InlineData(0, 1, "Success")]
    [InlineData(536870, 4000, "Success")]
    [InlineData(-1, 10, "Error [E1679]: Page number cannot be negative")]
    [InlineData(0, 0, "Error [E1680]: Page size must be between 1 and 4000")]
    [InlineData(0, 4001, "Error [E1680]: Page size must be between 1 and 4000")]
    [InlineData(600000, 4000, "Error [E1681]: Page number is too large")]
    public void CertificatePagesStayWithinBounds(int pageNumber, int pageSize, string message)
    {
        Assert.Equal(message, ELDETRAObjectValidatorService.ValidateMSPTemplateCertificatesRequest(new MSPTemplateCertificatesRequest(CAID, TemplateID, pageNumber, pageSize)).Message);
    }

    [Fact]
    public void ShieldNetworkPagesUseTheFixedPageSize()
    {
        string Page(string caID, int page) => ELDETRAObjectValidatorService.ValidateShieldNetworkCertificatesRequest(new ShieldNetworkCertificatesRequestModel { CAID = caID, PageNumber = page }).Message;

        Assert.Equal("Success", Page(CAID, 536870));
        Assert.Equal("Error [E2586]: The certificates request is missing", ELDETRAObjectValidatorService.ValidateShieldNetworkCertificatesRequest(null!).Message);
        Assert.Equal("Error [E1676]: Invalid CA ID", Page("", 0));
        Assert.Equal("Error [E2587]: Page number cannot be negative", Page(CAID, -1));
        // 536871 is one past the largest page number accepted here, and 536870 is also the number
        // that passes in the theory above at page size 4000.
        Assert.Equal("Error [E2594]: Page number is too large", Page(CAID, 536871));
        // The theory never passes null, so the template certificates request's null message is
        // pinned here; its code differs from the Shield network request's despite the same
        // wording.
        Assert.Equal("Error [E1678]: The certificates request is missing", ELDETRAObjectValidatorService.ValidateMSPTemplateCertificatesRequest(null!).Message);
    }

    [Fact]
    public void LocationRequestsNeedKnownRegionsAndWorkerIDs()
    {
        string Location(string location, string worker) => ELDETRAObjectValidatorService.ValidateMSPCALocationRequest(new MSPCALocationRequest(CAID, location, worker)).Message;
        string Ocsp(string ocspLocation) => ELDETRAObjectValidatorService.ValidateMSPOCSPLocationRequest(new MSPOCSPLocationRequest(CAID, "eastus", WorkerID, ocspLocation)).Message;
        string Chain(string location, string rootID, string rootLocation) => ELDETRAObjectValidatorService.ValidateMSPCAChainRequest(new MSPCAChainRequest(CAID, location, rootID, rootLocation)).Message;

        Assert.Equal("Success", Location("westeurope", WorkerID));
        Assert.Equal("Error [E1722]: The CA location request is missing", ELDETRAObjectValidatorService.ValidateMSPCALocationRequest(null!).Message);
        Assert.Equal("Error [E1676]: Invalid CA ID", ELDETRAObjectValidatorService.ValidateMSPCALocationRequest(new MSPCALocationRequest("x", "eastus", WorkerID)).Message);
        // Locations must match the compact lowercase form such as "westeurope"; the spaced,
        // capitalised "East US" fails.
        Assert.Equal("Error [E1723]: Invalid CA location", Location("East US", WorkerID));
        // A trailing space makes the worker ID invalid, so IDs are not trimmed here either.
        Assert.Equal("Error [E1724]: Invalid worker ID", Location("eastus", WorkerID + " "));

        Assert.Equal("Success", Ocsp("japaneast"));
        Assert.Equal("Error [E1725]: The OCSP location request is missing", ELDETRAObjectValidatorService.ValidateMSPOCSPLocationRequest(null!).Message);
        Assert.Equal("Error [E1724]: Invalid worker ID", ELDETRAObjectValidatorService.ValidateMSPOCSPLocationRequest(new MSPOCSPLocationRequest(CAID, "eastus", "", "eastus")).Message);
        Assert.Equal("Error [E1726]: Invalid OCSP location", Ocsp("moon"));

        Assert.Equal("Success", Chain("eastus", WorkerID, "westus2"));
        Assert.Equal("Error [E1727]: The chain request is missing", ELDETRAObjectValidatorService.ValidateMSPCAChainRequest(null!).Message);
        // The chain request reports a bad CA location as E1737, not the E1723 of the location
        // request, so the same field carries a different code per request type.
        Assert.Equal("Error [E1737]: Invalid CA location", Chain("", WorkerID, "westus2"));
        Assert.Equal("Error [E1728]: Invalid root CA ID", Chain("eastus", "root", "westus2"));
        Assert.Equal("Error [E1729]: Invalid root CA location", Chain("eastus", WorkerID, "WestUS2"));
    }

    [Fact]
    public void CertificateImportAndRevocationRequestsAreChecked()
    {
        string Import(string location, string certificate, string parent) => ELDETRAObjectValidatorService.ValidateMSPCACertificateImportRequest(new MSPCACertificateImportRequest(CAID, location, certificate, parent, false)).Message;
        string Revoke(string thumbprint) => ELDETRAObjectValidatorService.ValidateCertificateRevocationRequest(new CertificateRevocationRequest { CAID = CAID, Thumbprint = thumbprint }).Message;
        string Subordinate(bool external, string worker, string serial) => ELDETRAObjectValidatorService.ValidateMSPSubordinateCARevocationRequest(new MSPSubordinateCARevocationRequest(CAID, external, worker, serial)).Message;

        // Only the presence of the two certificates is checked: a bare PEM header line passes, and
        // "a" gets past the CA certificate check in a case below.
        Assert.Equal("Success", Import("eastus", "-----BEGIN CERTIFICATE-----", "-----BEGIN CERTIFICATE-----"));
        Assert.Equal("Error [E1730]: The certificate import request is missing", ELDETRAObjectValidatorService.ValidateMSPCACertificateImportRequest(null!).Message);
        Assert.Equal("Error [E1738]: Invalid CA location", Import("nowhere", "a", "b"));
        Assert.Equal("Error [E1731]: The CA certificate is missing", Import("eastus", " ", "b"));
        Assert.Equal("Error [E1732]: The issuing CA's certificate is missing", Import("eastus", "a", null!));

        // 40 hexadecimal digits in mixed case pass, so letter case is not checked; the failing
        // case drops the last digit, leaving 39.
        Assert.Equal("Success", Revoke("A94A8FE5CCB19BA61C4C0873D391E987982fbbd3"));
        Assert.Equal("Error [E1760]: The certificate revocation request is missing", ELDETRAObjectValidatorService.ValidateCertificateRevocationRequest(null!).Message);
        // With both fields empty only the CA ID error appears, so the CA ID is checked before the
        // thumbprint.
        Assert.Equal("Error [E1676]: Invalid CA ID", ELDETRAObjectValidatorService.ValidateCertificateRevocationRequest(new CertificateRevocationRequest { CAID = "", Thumbprint = "" }).Message);
        Assert.Equal("Error [E1761]: Invalid certificate thumbprint", Revoke("A94A8FE5CCB19BA61C4C0873D391E987982FBBD"));

        // An external CA is named by serial number only; an internal one by its location ID.
        Assert.Equal("Success", Subordinate(true, "", "00ff"));
        Assert.Equal("Success", Subordinate(false, WorkerID, ""));
        Assert.Equal("Error [E1762]: The subordinate CA revocation request is missing", ELDETRAObjectValidatorService.ValidateMSPSubordinateCARevocationRequest(null!).Message);
        Assert.Equal("Error [E1676]: Invalid CA ID", ELDETRAObjectValidatorService.ValidateMSPSubordinateCARevocationRequest(new MSPSubordinateCARevocationRequest("root", true, "", "00")).Message);
        // For an external CA the serial must be bare hex digits; the colon-separated form fails
        // even with a valid GUID in the location slot, and 41 characters is too long.
        Assert.Equal("Error [E1763]: Invalid subordinate CA serial number", Subordinate(true, WorkerID, "00:ff"));
        Assert.Equal("Error [E1763]: Invalid subordinate CA serial number", Subordinate(true, WorkerID, new string('a', 41)));
        Assert.Equal("Error [E1764]: Invalid subordinate CA location ID", Subordinate(false, "eastus", "00ff"));
    }

    [Fact]
    public void ExternalCASigningNeedsASignedCsrAndAValidity()
    {
        using var key = RSA.Create(2048);
        var csr = new CertificateRequest("CN=Contoso Issuing CA", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequest();
        // The copy is altered so csr stays valid for the other cases. A fresh 2048-bit RSA key
        // gives a genuine signature, and flipping the low bit of the fifth-last byte changes that
        // signature, which ends the DER encoding, while the PEM still decodes.
        var tampered = (byte[])csr.Clone();
        tampered[^5] ^= 1;
        // request! lets a null CSR reach the validator; LengthInMonths defaults to 12.
        string Sign(string caID, string? request, int months = 12) => ELDETRAObjectValidatorService.ValidateMSPExternalCASigningRequest(new ExternalCASigningReq(caID, request!, "Issuing") { LengthInMonths = months }).Message;

        Assert.Equal("Success", Sign(CAID, PemEncoding.WriteString("CERTIFICATE REQUEST", csr)));
        Assert.Equal("Error [E1782]: The subordinate CA signing request is missing", ELDETRAObjectValidatorService.ValidateMSPExternalCASigningRequest(null!).Message);
        Assert.Equal("Error [E1676]: Invalid CA ID", Sign("ca", PemEncoding.WriteString("CERTIFICATE REQUEST", csr)));
        // The tampered CSR fails with the same code as a missing one, so the check covers the
        // signature, not just the PEM format.
        Assert.Equal("Error [E1783]: Invalid certificate signing request", Sign(CAID, PemEncoding.WriteString("CERTIFICATE REQUEST", tampered)));
        Assert.Equal("Error [E1783]: Invalid certificate signing request", Sign(CAID, null));
        Assert.Equal("Error [E1784]: The requested validity must be at least one month", Sign(CAID, PemEncoding.WriteString("CERTIFICATE REQUEST", csr), 0));
    }
}
