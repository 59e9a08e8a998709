/*
 * Body for creating a subscription on behalf of an owner; it starts out as a ready-made free-trial
 * sign-up.
 */
using System;
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace EZRadiusCentral.Shared.Models
{
    public class AdminCreateSubscriptionRequest
    {
        /// <summary>
        /// The initializer runs for every new instance, so each request gets its own fresh GUID.
        /// When JSON supplies this property, the whole default object is replaced rather than
        /// merged.
        /// </summary>
        [JsonPropertyName("SignUpSubscription")]
        public SignUpSubscriptionModel SignUpSubscription { get; set; } = new SignUpSubscriptionModel
        {
            SubscriptionId = Guid.NewGuid().ToString(),
            PlanID = "freeTrial",
            ManagedHosted = true,
            SharedHosting = true
        };

        [JsonPropertyName("OwnerID")]
        public string OwnerID { get; set; }
    }
}
