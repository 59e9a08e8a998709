/*
 * Checks the validators that create a private CA and a public CA through the MSP interface. Each
 * test starts from a request that validates as Success, changes one field through a delegate and
 * compares the returned message. Each assertion therefore isolates one rule and shows which error
 * code that rule reports. The validator returns a single message, so each change must be the only
 * fault in its request.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;
using SSHManWeb.Shared.Models;

namespace Security.Tests.Part004Validation;

public class CACreateValidationTests
{
    /// <summary>
    /// These are well-formed GUIDs, so the ID checks pass unless a test changes them.
    /// </summary>
    private const string SubID = "7c9e6679-7425-40de-944b-e07fc1f90ae7";
    private const string GroupID = "886313e1-3b8a-5372-9b90-0c9aee199e5d";

    /// <summary>
    /// Builds a baseline private CA request that validates as Success, applies the change and
    /// returns only the message text.
    /// </summary>
    private static string Private(Action<CACreateRequestModel> change)
    {
        var request = new CACreateRequestModel
        {
            CAType = "PrivateCA",
            CATier = "Enterprise",
            SelectedSub = new SubscriptionInformationModel { SubscriptionID = SubID },
            NotificationEmail = "pki@contoso.com",
            CALifeTime = 10,
            CALocation = "eastus",
            CAKeyType = "RSA 4096",
            CAIssuerInformation = new CAIssuerInformationModel { CommonName = "Contoso Root CA", Organization = "Contoso" },
            OCSPExtraLocations = ["westeurope"],
            SecondaryLocations = [new SecondaryCALocationsRequestModel("Contoso EU", "northeurope", "IE")],
            CATemplates =
            [
                new CACertTemplateReqModel
                {
                    // The first template exercises the ACME, approver, allowed-domain and MDM
                    // paths. The second is a plain SCEP template used for the checks that apply to
                    // a whole template.
                    CATemplateType = "SSL Template",
                    MaxCertLifeDays = 397,
                    DomainRestrictions = "Allow Specific Domains",
                    AllowedDomains = [new APIResultModel(true, "contoso.com")],
                    Approvers = [new AADObjectModel(GroupID, "PKI Admins", "Group")],
                    ACME = true,
                    MdmConnections = [new MDMConnectionDetails { ProviderURL = "https://contoso.jamfcloud.com", ClientID = "id", ClientSecret = "secret" }],
                },
                new CACertTemplateReqModel { CATemplateType = "SCEP Template", MaxCertLifeDays = 365, DomainRestrictions = "Allow All Domains" },
            ],
        };
        // The change runs after the whole baseline is built, so it can reach into nested lists and
        // set any part to null.
        change(request);
        return ELDETRAObjectValidatorService.ValidateMSPCACreateRequest(request).Message;
    }

    [Fact]
    public void PrivateCARequestsFollowTheTypeCompletenessAndTemplateRules()
    {
        const string incomplete = "Error [E2702]: The CA create request is incomplete";

        Assert.Equal("Success", Private(_ => { }));
        Assert.Equal("Error [E2700]: The CA create request is missing", ELDETRAObjectValidatorService.ValidateMSPCACreateRequest(null!).Message);
        // The CA type is compared with case, so the lowercase privateca is refused.
        Assert.Equal("Error [E2701]: This request can only create a private CA", Private(r => r.CAType = "privateca"));
        // A null anywhere in the request gives the same incomplete message rather than an
        // exception: the subscription, a list element or a template's EKU list. An MDM connection
        // with unset fields gives it too, even on the non-ACME SCEP template.
        Assert.Equal(incomplete, Private(r => r.SelectedSub = null!));
        Assert.Equal(incomplete, Private(r => r.CAIssuerInformation.State = null!));
        Assert.Equal(incomplete, Private(r => r.SecondaryLocations.Add(null!)));
        Assert.Equal(incomplete, Private(r => r.CATemplates[1].EKUs = null!));
        Assert.Equal(incomplete, Private(r => r.CATemplates[1].MdmConnections = [new MDMConnectionDetails()]));
        // An approver named by its display name instead of a GUID object ID is refused.
        Assert.Equal("Error [E2703]: Every user, group or application must be named by its object ID", Private(r => r.CATemplates[0].Approvers[0].ObjectId = "PKI Admins"));
        // A valid GUID is used here, so the refusal comes from naming a parent at all, not from
        // the value's format.
        Assert.Equal("Error [E2704]: A CA template cannot name a parent CA", Private(r => r.CATemplates[1].ParentCAID = GroupID));
        Assert.Equal("Error [E2725]: A smart card CA template cannot be created here", Private(r => r.CATemplates[1].CATemplateType = "Smart Card Template"));
        Assert.Equal("Error [E2716]: A CA template cannot name an EZCMS instance", Private(r => r.CATemplates[1].EZSCRequestor = "ezcms"));
        Assert.Equal("Error [E2710]: Invalid notification email", Private(r => r.NotificationEmail = "pki"));
        Assert.Equal("Error [E2711]: Invalid subscription ID", Private(r => r.SelectedSub.SubscriptionID = "Contoso"));
        Assert.Equal("Error [E2712]: The CA lifetime must be at least one year", Private(r => r.CALifeTime = 0));
        Assert.Equal("Error [E2713]: Invalid CA location", Private(r => r.CALocation = "earth"));
        // Extra OCSP locations and secondary locations go through the same check. A display-style
        // name with a space and an empty location are refused, while westeurope passes.
        Assert.Equal("Error [E2713]: Invalid CA location", Private(r => r.OCSPExtraLocations[0] = "West Europe"));
        Assert.Equal("Error [E2713]: Invalid CA location", Private(r => r.SecondaryLocations[0].CALocation = ""));
        Assert.StartsWith("Error [E2714]: Common Name (CN) is invalid", Private(r => r.CAIssuerInformation.CommonName = "C"));
        Assert.StartsWith("Error [E2714]: Organization can only contain", Private(r => r.CAIssuerInformation.Organization = "Contoso, Inc"));
        Assert.Equal("Error [E1837]: The maximum certificate lifetime must be at least one day", Private(r => r.CATemplates[1].MaxCertLifeDays = 0));
        // The allowed domain is carried in the result model's Message field, and that field is
        // what gets validated.
        Assert.Equal("Error [E1839]: Invalid domain: contoso_com", Private(r => r.CATemplates[0].AllowedDomains[0].Message = "contoso_com"));
        // Only ACME templates have their connections checked as Jamf connections.
        Assert.Equal("Error [E1832]: The Jamf Pro URL must be an HTTPS address", Private(r => r.CATemplates[0].MdmConnections[0].ProviderURL = "http://jamf"));
        Assert.Equal("Success", Private(r => { r.CATemplates[0].ACME = false; r.CATemplates[0].MdmConnections[0].ProviderURL = "http://jamf"; }));
    }

    [Fact]
    public void PublicCARequestsAreLetsEncryptWithoutCredentials()
    {
        // Local builder for a public CA request that validates as Success. The constructor sets
        // the subscription and provider, and the builder adds a wildcard domain and one approver.
        string Public(Action<PublicCARequest> change)
        {
            var request = new PublicCARequest(SubID, "Let's Encrypt CA") { NotificationEmail = "pki@contoso.com" };
            request.CATemplate.AllowedDomains = [new PublicDomainResponse { DomainName = "*.contoso.com" }];
            request.CATemplate.Approvers = [new AADObjectModel(GroupID, "PKI Admins", "Group")];
            change(request);
            return ELDETRAObjectValidatorService.ValidateMSPPublicCACreateRequest(request).Message;
        }

        Assert.Equal("Success", Public(_ => { }));
        Assert.Equal("Error [E2705]: The public CA create request is missing", ELDETRAObjectValidatorService.ValidateMSPPublicCACreateRequest(null!).Message);
        Assert.Equal("Error [E2706]: This request can only create a Let's Encrypt CA", Public(r => r.CAProvider = "DigiCert CA"));
        // Either provider credential, a user name or a profile ID, is refused for this provider.
        Assert.Equal("Error [E2707]: A Let's Encrypt CA takes no provider credentials", Public(r => r.CAProviderUserName = "acme"));
        Assert.Equal("Error [E2707]: A Let's Encrypt CA takes no provider credentials", Public(r => r.CAProfileID = "tlsserver"));
        Assert.Equal("Error [E2708]: The public CA create request is incomplete", Public(r => r.CATemplate = null!));
        Assert.Equal("Error [E2708]: The public CA create request is incomplete", Public(r => r.CATemplate.AllowedDomains.Add(null!)));
        // Changing only the object type from Group to Users triggers the object-ID message, so the
        // object type is checked here as well as the ID.
        Assert.Equal("Error [E2709]: Every user, group or application must be named by its object ID", Public(r => r.CATemplate.Approvers[0].ObjectType = "Users"));
        Assert.Equal("Error [E2710]: Invalid notification email", Public(r => r.NotificationEmail = null!));
        // A trailing blank makes the subscription ID invalid, so the ID is not trimmed.
        Assert.Equal("Error [E2711]: Invalid subscription ID", Public(r => r.SelectedSub.SubscriptionID = SubID + " "));
        Assert.Equal("Error [E1837]: The maximum certificate lifetime must be at least one day", Public(r => r.CATemplate.MaxCertLifeDays = 0));
        // The domain restriction is compared with case, so the lowercase spelling is refused.
        Assert.Equal("Error [E1838]: Invalid domain restriction", Public(r => r.CATemplate.DomainRestrictions = "Allow specific domains"));
        // A single wildcard label passes in the baseline, but a second wildcard label makes the
        // domain invalid.
        Assert.Equal("Error [E1839]: Invalid domain: *.*.contoso.com", Public(r => r.CATemplate.AllowedDomains[0].DomainName = "*.*.contoso.com"));
    }
}
