using System.Net.Mail;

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
    }
}
