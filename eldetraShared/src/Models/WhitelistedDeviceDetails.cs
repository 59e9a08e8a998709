/*
 * Carries a device serial number and an optional friendly name for JSON, built empty, from plain
 * values, or from a database row.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class WhitelistedDeviceDetails
{
    public WhitelistedDeviceDetails()
    {
    }

    public WhitelistedDeviceDetails(string serialNumber, string? friendlyName = null)
    {
        SerialNumber = serialNumber;
        FriendlyName = friendlyName;
    }

    /// <summary>
    /// Copies both fields from the database model; a null device throws NullReferenceException.
    /// </summary>
    public WhitelistedDeviceDetails(DBWhitelistedDevice device)
    {
        SerialNumber = device.SerialNumber;
        FriendlyName = device.FriendlyName;
    }

    [JsonPropertyName("SerialNumber")]
    public string SerialNumber { get; set; } = string.Empty;

    [JsonPropertyName("FriendlyName")]
    public string? FriendlyName { get; set; }
}
