using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>
/// Represents a device attestation payload carrying an attestation object or an error.
/// </summary>
public class ACMEDeviceAttestPayload
{
    /// <summary>
    /// Gets or sets the attestation object, if any.
    /// </summary>
    [JsonPropertyName("attObj")]
    public string? AttObj { get; set; }

    /// <summary>
    /// Gets or sets the attestation error, if any.
    /// </summary>
    [JsonPropertyName("error")]
    public string? Error { get; set; }
}
