using System.Net;
using System.Net.Mail;
using System.Net.Sockets;

namespace SSHManWeb.Shared.Services
{
    public static class FormatCheckerService
    {
        public static bool IsEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }
            return MailAddress.TryCreate(email, out MailAddress? address) && address.Address == email;
        }

        public static bool IsGuid(string value)
        {
            return value != null && Guid.TryParse(value, out _);
        }

        public static bool IsGuidWithoutWhitespace(string? value)
        {
            return value != null && !value.Any(char.IsWhiteSpace) && Guid.TryParse(value, out _);
        }

        /// <summary>
        /// A SHA-1 thumbprint is 40 hexadecimal characters in either case.
        /// </summary>
        public static bool IsSha1Thumbprint(string? value)
        {
            return value != null && value.Length == 40 && value.All(Uri.IsHexDigit);
        }

        /// <summary>
        /// Accepts a single IPv4 or IPv6 address, or a CIDR range such as 10.0.0.0/8 or 2001:db8::/32.
        /// </summary>
        public static bool IsValidIPAddress(string? value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            // IPAddress.TryParse also reads short IPv4 forms such as "10" or "10.1", so an IPv4
            // address must have all four parts.
            var parts = value.Split('/');
            if (parts.Length > 2 || !IPAddress.TryParse(parts[0], out IPAddress? address)
                || (address.AddressFamily == AddressFamily.InterNetwork && parts[0].Count(c => c == '.') != 3))
            {
                return false;
            }
            if (parts.Length == 1)
            {
                return true;
            }
            int maxPrefix = address.AddressFamily == AddressFamily.InterNetwork ? 32 : 128;
            return parts[1].All(char.IsAsciiDigit) && int.TryParse(parts[1], out int prefix) && prefix >= 0 && prefix <= maxPrefix;
        }
    }
}
