/*
 * Checks the CA settings validators: the base check and the MSP variant, which adds EST bootstrap
 * checks, a stricter CA ID check and a subscription match. A helper builds settings that pass and
 * lets each test change one field, and two wrappers return only the message. For a bad email, the
 * MSP variant returns the same uncoded message as the base check.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;

namespace Security.Tests.Part004Validation;

public class CASettingsValidationTests
{
    private const string CAID = "0f8fad5b-d9cb-469f-a165-70867728950e";
    private const string SubID = "7c9e6679-7425-40de-944b-e07fc1f90ae7";

    private static CADetailInformationModel CA(Action<CADetailInformationModel> change)
    {
        // The restricted list mixes a plain IPv4 address, an IPv4 range with blanks around it and
        // an IPv6 range. All three pass, so blanks around an entry are accepted.
        var ca = new CADetailInformationModel
        {
            CAID = CAID,
            SUBID = SubID,
            NotificationEmail = "pki@contoso.com",
            CAEmailPreference = CAEmailPreferenceEnum.DefaultOn,
            IpRestrictionMode = IpRestrictionMode.Allow,
            ExpiryEmailDailyStartDay = 0,
            RestrictedIPs = ["10.0.0.1", " 192.168.0.0/16 ", "2001:db8::/32"],
            EstBootstrapMode = EstBootstrapMode.AllowList,
            EstBootstrapTrusts = [new EstBootstrapTrustModel(EstBootstrapTrustType.IssuingCA, "ca-1", "Issuing CA")],
        };
        change(ca);
        return ca;
    }

    private static string Base(Action<CADetailInformationModel> change) => ELDETRAObjectValidatorService.ValidateCASettings(CA(change)).Message;

    /// <summary>
    /// The default subscription matches the CA's SUBID, and passing another value tests the
    /// ownership check.
    /// </summary>
    private static string MSP(Action<CADetailInformationModel> change, string subscriptionID = SubID) => ELDETRAObjectValidatorService.ValidateMSPCASettings(CA(change), subscriptionID).Message;

    [Fact]
    public void BaseSettingsReturnTheFirstFailure()
    {
        Assert.True(ELDETRAObjectValidatorService.ValidateCASettings(CA(_ => { })).Success);
        Assert.Equal("Error: CA information cannot be null", ELDETRAObjectValidatorService.ValidateCASettings(null!).Message);
        Assert.Equal("Error: Invalid CA ID", Base(ca => ca.CAID = "ca-1"));
        Assert.Equal("Error: Invalid Notification Email", Base(ca => ca.NotificationEmail = "PKI Team <pki@contoso.com>"));
        // Enum values outside the defined members are refused, even though the cast compiles.
        Assert.Equal("Error: Invalid e-mail preference", Base(ca => ca.CAEmailPreference = (CAEmailPreferenceEnum)3));
        Assert.Equal("Error: Invalid IP restriction mode", Base(ca => ca.IpRestrictionMode = (IpRestrictionMode)7));
        Assert.StartsWith("Error: Daily expiry email start day cannot be negative", Base(ca => ca.ExpiryEmailDailyStartDay = -1));
        // An empty list with Allow and a null list with Block give the same message, so both modes
        // need at least one address.
        Assert.StartsWith("Error: At least one IP is required", Base(ca => ca.RestrictedIPs = []));
        Assert.StartsWith("Error: At least one IP is required", Base(ca => { ca.IpRestrictionMode = IpRestrictionMode.Block; ca.RestrictedIPs = null!; }));
        // With no restriction mode the address list is not read.
        Assert.Equal("Success", Base(ca => { ca.IpRestrictionMode = IpRestrictionMode.None; ca.RestrictedIPs = ["not an address"]; }));
    }

    /// <summary>
    /// IPv4 prefixes may run up to 32 and IPv6 prefixes up to 128. An empty or negative prefix, a
    /// second slash, a two-part dotted address, an octet above 255 and a null entry are all
    /// refused.
    /// </summary>
    [Theory]
    [InlineData("2001:db8::1", true)]
    [InlineData("2001:db8::/128", true)]
    [InlineData("10.0.0.0/33", false)]
    [InlineData("2001:db8::/129", false)]
    [InlineData("10.0.0.0/", false)]
    [InlineData("10.0.0.0/-1", false)]
    [InlineData("10.0.0.0/8/8", false)]
    [InlineData("10.1", false)]
    [InlineData("300.0.0.1", false)]
    [InlineData(null, false)]
    public void RestrictedAddressesAreAddressesOrCidrRanges(string? ip, bool accepted)
    {
        var result = ELDETRAObjectValidatorService.ValidateCASettings(CA(ca => ca.RestrictedIPs = [ip!]));

        Assert.Equal(accepted, result.Success);
        if (!accepted)
        {
            // For a null entry, the message ends right after the colon, because concatenating null
            // adds nothing.
            Assert.Equal("Error: Invalid IP or CIDR range: " + ip, result.Message);
        }
    }

    [Fact]
    public void MSPSettingsAddEstBootstrapStrictIDAndSubscriptionChecks()
    {
        Assert.Equal("Success", MSP(_ => { }));
        // The subscription ID is compared without regard to case.
        Assert.Equal("Success", MSP(_ => { }, SubID.ToUpperInvariant()));
        Assert.Equal("Error [E1711]: The CA settings are missing", ELDETRAObjectValidatorService.ValidateMSPCASettings(null!, SubID).Message);
        Assert.Equal("Error: Invalid Notification Email", MSP(ca => ca.NotificationEmail = ""));
        Assert.Equal("Error [E1712]: Invalid EST bootstrap mode", MSP(ca => ca.EstBootstrapMode = (EstBootstrapMode)5));
        // A null trust list and a list holding a null give the same incomplete message.
        Assert.Equal("Error [E1713]: The EST bootstrap trusts are incomplete", MSP(ca => ca.EstBootstrapTrusts = [null!]));
        Assert.Equal("Error [E1713]: The EST bootstrap trusts are incomplete", MSP(ca => ca.EstBootstrapTrusts = null!));
        Assert.Equal("Error [E1714]: Invalid EST bootstrap trust type", MSP(ca => ca.EstBootstrapTrusts[0].TrustType = (EstBootstrapTrustType)9));
        Assert.Equal("Error [E1715]: An EST bootstrap trust has no trusted value", MSP(ca => ca.EstBootstrapTrusts[0].TrustedValue = " "));
        // IsGuid tolerates surrounding blanks; the MSP check does not.
        Assert.Equal("Success", Base(ca => ca.CAID = " " + CAID));
        Assert.Equal("Error [E1676]: Invalid CA ID", MSP(ca => ca.CAID = " " + CAID));
        // Passing a different valid GUID as the subscription means the settings belong to another
        // subscription.
        Assert.Equal("Error [E1716]: The payload does not belong to this subscription", MSP(_ => { }, CAID));
    }
}
