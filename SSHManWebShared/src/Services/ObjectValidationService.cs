using SSHManWeb.Shared.Models;

namespace SSHManWeb.Shared.Services
{
    public static class ObjectValidationService
    {
        /// <summary>
        /// Checks that the subscription ID carried in a payload is a whitespace-free GUID naming the
        /// subscription the caller acts under. GUIDs are compared by value, so casing and braces do
        /// not matter.
        /// </summary>
        public static APIResultModel ValidateMSPSubscriptionPayload(string? payloadSubscriptionID, string subscriptionID)
        {
            if (!FormatCheckerService.IsGuidWithoutWhitespace(payloadSubscriptionID)
                || !Guid.TryParse(subscriptionID, out Guid callerSubscription)
                || Guid.Parse(payloadSubscriptionID!) != callerSubscription)
            {
                return new APIResultModel(false, "Error [E1716]: The payload does not belong to this subscription");
            }

            return new APIResultModel(true, "Success");
        }
    }
}
