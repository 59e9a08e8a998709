/*
 * Kinds of subject alternative name an Apple SCEP entry may carry.
 */
namespace SSHManWeb.Shared.Models
{
    public enum AppleScepSanType
    {
        Dns,
        Email,
        Uri,
        UserPrincipalName
    }
}
