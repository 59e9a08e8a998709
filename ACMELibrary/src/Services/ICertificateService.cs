/*
 * Contract for getting an X509Certificate2, either a default one or one matched by subject name.
 */
using System.Security.Cryptography.X509Certificates;

namespace ACMELibrary.Services
{
    public interface ICertificateService
    {
        X509Certificate2 GetCertificate();
        X509Certificate2 GetCertificateBySubjectName(string subjectName);
    }
}
