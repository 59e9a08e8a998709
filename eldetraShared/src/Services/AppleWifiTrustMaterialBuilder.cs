/*
 * Turns PEM or raw base64 CA certificates into certificate payload XML plus an array of anchor
 * UUIDs, and turns server names into a string array, for the Wi-Fi profile builders. Build walks
 * EnumerateCertificateBodies, and AppendCertificatePayload keeps a map from body to UUID. A
 * certificate that is repeated in the input, even with different line wrapping, therefore produces
 * one payload and one anchor entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace eldetra.Shared.Services;

internal static class AppleWifiTrustMaterialBuilder
{
    private const string TrustedCertificateTemplateFile = "apple-trusted-certificate.mobileconfig";
    private const string StringArrayTemplateFile = "apple-string-array.xml";
    private const string StringArrayValueTemplateFile = "apple-string-array-value.xml";

    private static readonly Regex PemCertificateRegex = new(
        @"-----BEGIN CERTIFICATE-----(.*?)-----END CERTIFICATE-----",
        RegexOptions.Compiled | RegexOptions.Singleline);

    private static readonly Regex WhitespaceRegex = new(@"\s+", RegexOptions.Compiled);

    public static (string PayloadXml, string ArrayXml) Build(IReadOnlyList<string>? serverTrustCertificates)
    {
        // Keyed by the certificate body with all whitespace removed. The order of first appearance
        // fixes both the payload numbering and the anchor order.
        var certificateUuidsByBody = new Dictionary<string, string>(StringComparer.Ordinal);
        var trustedCertificates = new StringBuilder();
        var certificateUuids = new List<string>();

        foreach (var certificateBody in EnumerateCertificateBodies(serverTrustCertificates))
        {
            var certificateUuid = AppendCertificatePayload(certificateBody, certificateUuidsByBody, trustedCertificates);

            if (!certificateUuids.Contains(certificateUuid))
            {
                certificateUuids.Add(certificateUuid);
            }
        }

        // A null or empty input, or one with only blank entries, yields two empty strings.
        return (trustedCertificates.ToString(), BuildStringArray("PayloadCertificateAnchorUUID", certificateUuids));
    }

    public static string BuildTrustedServerNames(IReadOnlyList<string>? trustedServerNames)
    {
        if (trustedServerNames == null)
        {
            return string.Empty;
        }

        // Names are trimmed and deduplicated ignoring case, keeping the first spelling seen. If no
        // names remain, the result is an empty string.
        var distinctNames = trustedServerNames
            .Where(name => !string.IsNullOrWhiteSpace(name))
            .Select(name => name.Trim())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        return BuildStringArray("TLSTrustedServerNames", distinctNames);
    }

    private static string AppendCertificatePayload(
        string certificateBody,
        Dictionary<string, string> certificateUuidsByBody,
        StringBuilder trustedCertificates)
    {
        var normalizedBody = WhitespaceRegex.Replace(certificateBody, string.Empty);
        if (certificateUuidsByBody.TryGetValue(normalizedBody, out var existingUuid))
        {
            return existingUuid;
        }

        var certificateUuid = Guid.NewGuid().ToString();
        certificateUuidsByBody[normalizedBody] = certificateUuid;

        // Read after the insert, so the first distinct certificate is numbered 1
        // (trusted-ca-1.cer), the second 2, and so on.
        var certificateIndex = certificateUuidsByBody.Count;
        // The payload keeps the body's original line breaks; only the lookup key has its
        // whitespace removed.
        var xml = AppleScepProfileBuilder.LoadTemplate(TrustedCertificateTemplateFile)
            .Replace("$CERT_DATA$", certificateBody)
            .Replace("$CERT_FILE_NAME$", $"trusted-ca-{certificateIndex}.cer")
            .Replace("$CERT_DISPLAY_NAME$", $"Trusted CA Certificate {certificateIndex}")
            .Replace("$CERT_UUID$", certificateUuid)
            .TrimEnd();

        // A newline is added only between payloads, so the result never starts with a separator.
        if (trustedCertificates.Length > 0)
        {
            trustedCertificates.Append('\n');
        }

        trustedCertificates.Append(xml);
        return certificateUuid;
    }

    private static IEnumerable<string> EnumerateCertificateBodies(IReadOnlyList<string>? certificatePems)
    {
        if (certificatePems == null)
        {
            yield break;
        }

        foreach (var certificatePem in certificatePems)
        {
            if (string.IsNullOrWhiteSpace(certificatePem))
            {
                continue;
            }

            // An entry may hold several BEGIN/END CERTIFICATE blocks, and each is yielded
            // separately with its armor removed. An entry with no such block is passed on whole
            // and trimmed, as bare base64.
            var matches = PemCertificateRegex.Matches(certificatePem);
            if (matches.Count == 0)
            {
                yield return certificatePem.Trim();
                continue;
            }

            foreach (Match match in matches)
            {
                yield return match.Groups[1].Value.Trim();
            }
        }
    }

    private static string BuildStringArray(string keyName, IReadOnlyList<string> values)
    {
        // Zero values give an empty string, so the key is left out entirely rather than written
        // with an empty array.
        if (values.Count == 0)
        {
            return string.Empty;
        }

        var arrayEntries = values
            .Select(value => AppleScepProfileBuilder.LoadTemplate(StringArrayValueTemplateFile)
                .Replace("$ARRAY_VALUE$", SecurityElement.Escape(value))
                .TrimEnd())
            .ToList();

        return AppleScepProfileBuilder.LoadTemplate(StringArrayTemplateFile)
            .Replace("$ARRAY_KEY$", keyName)
            .Replace("$ARRAY_ENTRIES$", string.Join("\n", arrayEntries))
            .TrimEnd();
    }
}
