namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// One of the signed-in user's Wi-Fi profiles, as the central service lists them.
/// </summary>
public class WifiProfileDetailsModel
{
}
