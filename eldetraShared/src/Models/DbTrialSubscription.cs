/*
 * Trial record for a subscription in a tenant, with creation and expiry times, an active flag and
 * an ActivatedRealSub flag.
 */
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DbTrialSubscription
    {
        [JsonPropertyName("SubscriptionID")]
        public string SubscriptionID { get; set; }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("CreateDate")]
        public DateTimeOffset CreateDate { get; set; } = DateTimeOffset.Now;

        /// <summary>
        /// Both dates use local server time from DateTimeOffset.Now, and each default is read
        /// separately. ExpiryDate is therefore thirty days after a moment slightly later than
        /// CreateDate, not exactly CreateDate plus thirty days.
        /// </summary>
        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset ExpiryDate { get; set; } = DateTimeOffset.Now.AddDays(30);

        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }

        [JsonPropertyName("ActivatedRealSub")]
        public bool ActivatedRealSub { get; set; }

        public DbTrialSubscription() { }
        /// <summary>
        /// The subscription ID comes from the request's SubInfo and the tenant from the claims. A
        /// new trial starts active with ActivatedRealSub false.
        /// </summary>
        public DbTrialSubscription(UserInfoFromClaimsModel userClaimInfo, SubscriptionAdminAndBillingModel createSubscriptionReq)
        {
            this.SubscriptionID = createSubscriptionReq.SubInfo.SubscriptionID;
            this.TenantID = userClaimInfo.TenantId;
            this.IsActive = true;
            this.ActivatedRealSub = false;
        }
    }
}
