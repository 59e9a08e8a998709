namespace ACMELibrary.Models
{
    /// <summary>
    /// Where the client certificate is read from (PEM files); the key is read from the certificate file when PrivateKeyPath is null.
    /// </summary>
    public class EzcaDetailtsOptions
    {
        public string CertificatePath { get; set; } = string.Empty;

        public string? PrivateKeyPath { get; set; }

        public string? PrivateKeyPassword { get; set; }
    }
}
