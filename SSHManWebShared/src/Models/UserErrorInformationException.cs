namespace SSHManWeb.Shared.Models
{
    /// <summary>
    /// An error whose message is meant to be shown to the user.
    /// </summary>
    public class UserErrorInformationException : Exception
    {
        public UserErrorInformationException(string message) : base(message)
        {
        }
    }
}
