namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// The central service's answer about a client app version and install source.
/// </summary>
public class VersionInformationResponseModel
{
}
