namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// An expiring Wi-Fi profile certificate of a device, sent in a list to the central service.
/// </summary>
public class WifiProfileCertificateForDeviceModel
{
}
