/*
 * Carries the CA type, notification email and friendly name of an ADCS CA connection request, and
 * each JSON name equals its property name.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A request to connect an ADCS CA.</summary>
public class ADCSCARequestModel
{
    [JsonPropertyName("CAType")]
    public string CAType { get; set; } = string.Empty;
    [JsonPropertyName("NotificationEmail")]
    public string NotificationEmail { get; set; } = string.Empty;
    [JsonPropertyName("CAFriendlyName")]
    public string CAFriendlyName { get; set; } = string.Empty;
}
