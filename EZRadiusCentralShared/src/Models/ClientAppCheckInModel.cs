namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// The body a client app sends when it checks in with the central service.
/// </summary>
public class ClientAppCheckInModel
{
}
