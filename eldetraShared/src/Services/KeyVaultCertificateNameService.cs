/*
 * Derives a lowercase certificate name from a base name, the suffix ezca and a non-negative
 * number, dropping every character that is not an ASCII letter or digit.
 */
using System.Text.RegularExpressions;

namespace eldetra.Shared.Services;

public static partial class KeyVaultCertificateNameService
{
  private const string EZCANameSuffix = "ezca";

  public static string BuildNewCertificateName(string certificateName, int uniqueNumber)
  {
    ArgumentNullException.ThrowIfNull(certificateName);
    if (uniqueNumber < 0)
    {
      throw new ArgumentOutOfRangeException(nameof(uniqueNumber), "Error: the unique number must not be negative");
    }

    // For example, "My-Cert" with 7 becomes "My-Certezca7" and then "mycertezca7".
    return NonAlphanumericCharactersRegex().Replace(certificateName + EZCANameSuffix + uniqueNumber.ToString(), string.Empty).ToLowerInvariant();
  }

  [GeneratedRegex("[^a-zA-Z0-9]")]
  private static partial Regex NonAlphanumericCharactersRegex();
}
