namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// A new Wi-Fi profile for a device, sent in a list to the central service.
/// </summary>
public class WifiProfileForDeviceModel
{
}
