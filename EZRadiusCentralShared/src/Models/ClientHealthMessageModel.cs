namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// A message from the central service's admins for client apps; the server defines its fields.
/// </summary>
public class ClientHealthMessageModel
{
}
