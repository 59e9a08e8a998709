/*
 * Holds the input for creating a public CA: the chosen subscription, the provider and its
 * credentials, a notification email checked by the data-annotation email validator, and nested
 * template settings. It can be seeded from a private CA create request or from a subscription ID
 * and a provider name.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Used to create a new certificate through CPKI API.
    /// </summary>
    public class PublicCARequest
    {
        public PublicCARequest()
        {
        }

        public PublicCARequest(CACreateRequestModel privateCAReq)
        {
            SelectedSub = privateCAReq.SelectedSub;
            // The private request's CATier value becomes the provider name here.
            CAProvider = privateCAReq.CATier;
        }

        public PublicCARequest(string subID, string caProvider)
        {
            SelectedSub = new SubscriptionInformationModel(subID);
            CAProvider = caProvider;
        }

        /// <summary>
        /// Has no initializer, so it is null after the parameterless constructor until it is
        /// assigned.
        /// </summary>
        [JsonPropertyName("SelectedSub")]
        public SubscriptionInformationModel SelectedSub { get; set; }

        [JsonPropertyName("NotificationEmail")]
        [EmailAddress(ErrorMessage = "Please enter a valid e-mail address")]
        public string NotificationEmail { get; set; }

        [JsonPropertyName("CAProvider")]
        public string CAProvider { get; set; } = string.Empty;

        [JsonPropertyName("CAProviderUserName")]
        public string CAProviderUserName { get; set; } = string.Empty;

        [JsonPropertyName("CAProfileID")]
        public string CAProfileID { get; set; } = string.Empty;

        [JsonPropertyName("CAProviderPassword")]
        public string CAProviderPassword { get; set; } = string.Empty;

        [JsonPropertyName("CATemplate")]
        public PublicCATemplateRequestModel CATemplate { get; set; } = new();
    }
}
