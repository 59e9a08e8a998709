/*
 * Carries a purchase token together with subscription admin details, serialized under fixed JSON
 * names; both properties start non-null, so a parameterless construction or deserialization never
 * leaves them null.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class AzurePurchaseConfirmationModel
    {
        [JsonPropertyName("PurchaseToken")]
        public string PurchaseToken { get; set; } = string.Empty;

        [JsonPropertyName("SubscriptionInfo")]
        public SubscriptionAdminInfoModel SubscriptionInfo { get; set; } = new SubscriptionAdminInfoModel();

        public AzurePurchaseConfirmationModel() {}

        /// <summary>
        /// Assigns the arguments as given, so a null argument replaces the non-null default.
        /// </summary>
        public AzurePurchaseConfirmationModel(string purchaseToken, SubscriptionAdminInfoModel subscriptionInfo)
        {
            PurchaseToken = purchaseToken;
            SubscriptionInfo = subscriptionInfo;
        }
    }
}
