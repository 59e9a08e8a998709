/*
 * Checks that Build copies the device ID, app version and the action's name, success flag and
 * error into the model, with Acknowledged false. Left unset, the profile ID, certificate and error
 * come back empty and the profile version -1. Build before WithAction throws, WithProfileId
 * refuses an ID like "profile-1", and a blank device ID fails in the constructor.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LocalClientSharedServices.Models;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part005;

public class CyretroConnectActionBuilderTests
{
    [Fact]
    public void BuildsAnAction()
    {
        using var key = ECDsa.Create();
        using var cert = new CertificateRequest("CN=dev-1", key, HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));
        var profileId = Guid.NewGuid().ToString();

        var model = new CyretroConnectActionBuilder("dev-1", "2.3.0")
            .WithAction("install", false, "no space").WithProfileId(profileId).WithProfileVersion(4)
            .WithCertificate(cert.ExportCertificatePem()).Build();

        Assert.Equal(("dev-1", "install", false, "2.3.0", "no space", profileId, 4, cert.ExportCertificatePem(), false),
            (model.DeviceId, model.Action, model.Success, model.AppVersion, model.Error, model.ProfileId, model.ProfileVersion, model.CertificatePem, model.Acknowledged));

        var plain = new CyretroConnectActionBuilder("dev-1", "2.3.0").WithAction("check-in", true).Build();
        Assert.Equal(("", -1, "", ""), (plain.ProfileId, plain.ProfileVersion, plain.CertificatePem, plain.Error));
    }

    [Fact]
    public void RejectsBadInput()
    {
        var builder = new CyretroConnectActionBuilder("dev-1", "2.3.0");
        Assert.Throws<InvalidOperationException>(() => builder.Build());
        Assert.Throws<UserErrorInformationException>(() => builder.WithProfileId("profile-1"));
        // A well-formed PEM frame around bytes that are no certificate is refused with a user
        // error.
        Assert.Equal("Invalid certificate", Assert.Throws<UserErrorInformationException>(() => builder.WithCertificate("-----BEGIN CERTIFICATE-----\nAAAA\n-----END CERTIFICATE-----")).Message);
        Assert.Throws<ArgumentException>(() => new CyretroConnectActionBuilder(" ", "2.3.0"));
    }
}
