using System.Security.Cryptography.X509Certificates;

namespace LocalClientSharedServices.Services;

public static class CertUtils
{
    /// <summary>
    /// Returns null when the text holds no PEM certificate.
    /// </summary>
    public static X509Certificate2? ImportCertFromPEMString(string pem)
    {
        try
        {
            return X509Certificate2.CreateFromPem(pem);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
