namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// Result of a billing run; the billing service fills it.
/// </summary>
public class RADIUSBillingResult
{
}
