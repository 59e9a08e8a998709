/*
 * Wraps PKCS#12 bytes into a certificate profile by filling placeholders in an embedded template
 * loaded through AppleScepProfileBuilder.LoadTemplate. The bytes are base64-encoded, and the
 * trimmed, XML-escaped name fills the file, certificate and profile names. Two fresh uppercase
 * GUIDs make each call's output different.
 */
using System;
using System.Security;

namespace eldetra.Shared.Services;

public static class AppleCertificateProfileBuilder
{
    private const string ProfileTemplateFile = "pkcs12-certificate.mobileconfig";
    private const string PasswordTemplateFile = "pkcs12-password.xml";

    public static string Build(byte[] pkcs12, string? embeddedPassword, string certificateName)
    {
        if (pkcs12 == null || pkcs12.Length == 0)
        {
            throw new ArgumentException("PKCS#12 content cannot be empty", nameof(pkcs12));
        }

        if (string.IsNullOrWhiteSpace(certificateName))
        {
            throw new ArgumentException("Certificate name cannot be empty", nameof(certificateName));
        }

        var escapedCertificateName = SecurityElement.Escape(certificateName.Trim());

        return AppleScepProfileBuilder.LoadTemplate(ProfileTemplateFile)
            .Replace("$PKCS12_PASSWORD$", BuildPasswordXml(embeddedPassword))
            .Replace("$PKCS12_DATA$", Convert.ToBase64String(pkcs12))
            .Replace("$PKCS12_PAYLOAD_UUID$", Guid.NewGuid().ToString().ToUpperInvariant())
            .Replace("$PROFILE_UUID$", Guid.NewGuid().ToString().ToUpperInvariant())
            .Replace("$CERT_FILE_NAME$", $"{escapedCertificateName}.p12")
            .Replace("$CERT_DISPLAY_NAME$", escapedCertificateName)
            .Replace("$PROFILE_DISPLAY_NAME$", escapedCertificateName);
    }

    private static string BuildPasswordXml(string? embeddedPassword)
    {
        // Null or empty gives an empty string, so the password element is left out. A
        // whitespace-only password is still embedded, escaped but untrimmed.
        if (string.IsNullOrEmpty(embeddedPassword))
        {
            return string.Empty;
        }

        return AppleScepProfileBuilder.LoadTemplate(PasswordTemplateFile)
            .Replace("$PKCS12_PASSWORD_VALUE$", SecurityElement.Escape(embeddedPassword))
            .TrimEnd();
    }
}
