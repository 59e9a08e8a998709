/*
 * Read-only summary of a billing run for an admin screen. It holds the billing result, whether
 * billing had already happened, the user counts and the plan. The constructor copies its five
 * arguments straight into the matching properties.
 */
using System.Text.Json.Serialization;

namespace EZRadiusCentral.Shared.Models
{
    public class AdminBillingViewModel
    {
        public AdminBillingViewModel()
        {

        }
        public AdminBillingViewModel(RADIUSBillingResult billingResult, bool alreadyBilled, int numberOfUsersBilled, string planID, int numberOfAADUsers)
        {
            BillingResult = billingResult;
            AlreadyBilled = alreadyBilled;
            NumberOfUsersBilled = numberOfUsersBilled;
            PlanID = planID;
            NumberOfAADUsers = numberOfAADUsers;
        }


        [JsonPropertyName("BillingResult")]
        public RADIUSBillingResult BillingResult { get; set; }

        [JsonPropertyName("AlreadyBilled")]
        public bool AlreadyBilled { get; set; }

        /// <summary>
        /// Both counts are plain ints with no range or consistency checks, so they hold exactly
        /// what the caller supplied, including zero or negative values.
        /// </summary>
        [JsonPropertyName("NumberOfUsersBilled")]
        public int NumberOfUsersBilled { get; set; }
        [JsonPropertyName("NumberOfAADUsers")]
        public int NumberOfAADUsers { get; set; }
        [JsonPropertyName("PlanID")]
        public string PlanID { get; set; }
    }
}
