using System.Text.RegularExpressions;

namespace SSHManWeb.Shared.Services
{
    /// <summary>
    /// Reads certificate and CSR text given as PEM or as bare base64. Bad input gives an empty or
    /// null result, never an exception.
    /// </summary>
    public static partial class CertificateStringService
    {
        private static readonly string[] CsrLabels = ["CERTIFICATE REQUEST", "NEW CERTIFICATE REQUEST"];

        /// <summary>Writes every BEGIN/END line as a CERTIFICATE line. Null gives an empty string.</summary>
        public static string RelabelPemBlocksAsCertificates(string? text)
        {
            return text == null ? string.Empty : PemLabelLineRegex().Replace(text, "-----$1 CERTIFICATE-----");
        }

        /// <summary>The whitespace-free base64 body of each armored block, whatever its label.</summary>
        public static List<string> SplitPemToBase64BlocksOfAnyLabel(string? text)
        {
            return text == null ? [] : [.. PemBlockRegex().Matches(text).Select(block => WhitespaceRegex().Replace(block.Groups[2].Value, string.Empty))];
        }

        /// <summary>The DER of the first armored block, or of the whole text read as bare base64.</summary>
        public static byte[]? PemToDer(string? text)
        {
            return ToDer(text, _ => true);
        }

        /// <summary>The DER of the first CSR block, or of the whole text read as bare base64.</summary>
        public static byte[]? CsrPemToDer(string? csr)
        {
            return ToDer(csr, CsrLabels.Contains);
        }

        private static byte[]? ToDer(string? text, Func<string, bool> acceptLabel)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            // Armored text without an accepted block gives null rather than decoding the armor.
            var block = PemBlockRegex().Matches(text).FirstOrDefault(match => acceptLabel(match.Groups[1].Value));
            var base64 = block != null ? block.Groups[2].Value : text.Contains("-----") ? null : text;
            try
            {
                return base64 == null ? null : Convert.FromBase64String(base64);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        [GeneratedRegex(@"-----BEGIN ([^-\r\n]+)-----(.*?)-----END \1-----", RegexOptions.Singleline)]
        private static partial Regex PemBlockRegex();

        [GeneratedRegex(@"-----(BEGIN|END) [^-\r\n]+-----")]
        private static partial Regex PemLabelLineRegex();

        [GeneratedRegex(@"\s+")]
        private static partial Regex WhitespaceRegex();
    }
}
