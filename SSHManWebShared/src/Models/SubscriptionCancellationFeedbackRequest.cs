/*
 * Cancellation feedback: a chosen reason and free text, each empty when absent.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models;

public class SubscriptionCancellationFeedbackRequest
{
    [JsonPropertyName("SelectedReason")]
    public string SelectedReason { get; set; } = string.Empty;
    [JsonPropertyName("TypedReason")]
    public string TypedReason { get; set; } = string.Empty;
}
