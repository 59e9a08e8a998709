/*
 * Merges a public CA request and the chosen CA's details into one credential payload. The
 * subscription ID comes from the request's selected subscription and the CA ID and name from the
 * CA details. The provider user name, password and profile ID are copied from the request.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Used to create a new certificate through CPKI API.
    /// </summary>
    public class PublicCACredentials
    {
        public PublicCACredentials()
        {
        }

        public PublicCACredentials(PublicCARequest publicCARequest, CADetailInformationModel caDetails)
        {
            // Requires SelectedSub to be set; it has no default, so a request built with the
            // parameterless constructor and never given a subscription fails here.
            SubID = publicCARequest.SelectedSub.SubscriptionID;
            CAID = caDetails.CAID;
            // CAProvider takes the CA's friendly name, not the request's own CAProvider value.
            CAProvider = caDetails.CAFriendlyName;
            CAProviderUserName = publicCARequest.CAProviderUserName;
            CAProviderPassword = publicCARequest.CAProviderPassword;
            CAProfileID = publicCARequest.CAProfileID;
        }

        [JsonPropertyName("SubID")]
        public string SubID { get; set; } = string.Empty;

        [JsonPropertyName("CAID")]
        public string CAID { get; set; } = string.Empty;

        [JsonPropertyName("CAProvider")]
        public string CAProvider { get; set; } = string.Empty;

        [JsonPropertyName("CAProviderUserName")]
        public string CAProviderUserName { get; set; } = string.Empty;

        [JsonPropertyName("CAProviderPassword")]
        public string CAProviderPassword { get; set; } = string.Empty;

        [JsonPropertyName("CAProfileID")]
        public string CAProfileID { get; set; } = string.Empty;
    }
}
