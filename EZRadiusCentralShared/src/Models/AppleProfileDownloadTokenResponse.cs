namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// The central service's answer to a request for an Apple profile download token.
/// </summary>
public class AppleProfileDownloadTokenResponse
{
}
