namespace ACMELibrary.Models
{
    /// <summary>
    /// A self-signed access token; its validity window starts when the model is created.
    /// </summary>
    public class CertificateTokenModel
    {
        public string AccessToken { get; set; } = string.Empty;

        public DateTimeOffset NotBefore { get; set; } = DateTimeOffset.UtcNow;

        public DateTimeOffset ExpiresOn { get; set; } = DateTimeOffset.UtcNow.AddMinutes(10);
    }
}
