/*
 * Sign-up choices for a subscription: its id, its plan and two hosting flags.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models
{
    public class SignUpSubscriptionModel
    {
        /// <summary>
        /// Not initialized, so null after construction unless set or read from JSON.
        /// </summary>
        [JsonPropertyName("SubscriptionId")]
        public string SubscriptionId { get; set; }

        [JsonPropertyName("PlanID")]
        public string PlanID { get; set; }

        [JsonPropertyName("ManagedHosted")]
        public bool ManagedHosted { get; set; }

        [JsonPropertyName("SharedHosting")]
        public bool SharedHosting { get; set; }
    }
}
