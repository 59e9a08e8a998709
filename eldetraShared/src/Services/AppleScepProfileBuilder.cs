/*
 * Builds SCEP enrollment profiles as XML text by loading embedded templates and replacing $...$
 * placeholders, and computes the CA fingerprint those profiles carry. Build wraps the payload from
 * BuildScepPayload in the outer profile template. BuildScepPayload validates its inputs and fills
 * in subject and subject-alternative-name fragments that are built from smaller templates.
 * LoadTemplate is shared by the other profile builders and rereads the resource on every call.
 * Fragments are TrimEnd-ed, so joining them with newlines leaves no blank lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Services;

public static class AppleScepProfileBuilder
{
    private const string ProfileTemplateFile = "scep.mobileconfig";
    private const string ScepPayloadTemplateFile = "scep-payload.mobileconfig";
    private const string SubjectNameTemplateFile = "scep-subject-name.xml";
    private const string SubjectAltNameTemplateFile = "scep-subject-alt-name.xml";
    private const string SubjectAltNameSingleTemplateFile = "scep-subject-alt-name-single.xml";
    private const string SubjectAltNameMultipleTemplateFile = "scep-subject-alt-name-multiple.xml";
    private const string SubjectAltNameValueTemplateFile = "scep-subject-alt-name-value.xml";

    public static string ComputeCAFingerprint(string caCertificate)
    {
        if (string.IsNullOrWhiteSpace(caCertificate))
        {
            throw new ArgumentException("CA certificate cannot be empty", nameof(caCertificate));
        }

        // Strips the BEGIN/END armor lines and all whitespace to leave the base64 DER. Text that
        // is still not valid base64 makes Convert.FromBase64String throw FormatException.
        var certificateBase64 = Regex.Replace(caCertificate, "-----[a-zA-Z ]+-----", string.Empty);
        certificateBase64 = Regex.Replace(certificateBase64, @"\s+", string.Empty);

        var certificateBytes = Convert.FromBase64String(certificateBase64);
        // The fingerprint is the SHA-1 hash of the DER bytes, returned as base64, which is 28
        // characters for the 20-byte hash.
        var fingerprintBytes = SHA1.HashData(certificateBytes);

        return Convert.ToBase64String(fingerprintBytes);
    }

    public static string Build(
        string scepUrl,
        string challenge,
        string subjectCommonName,
        IReadOnlyList<AppleScepSanEntry>? subjectAltNames,
        string caFingerprintBase64,
        string payloadUuid,
        string profileUuid)
    {
        // Only the profile UUID is checked here. The other arguments are validated inside
        // BuildScepPayload, which throws before any template is read.
        if (string.IsNullOrWhiteSpace(profileUuid))
        {
            throw new ArgumentException("Profile UUID cannot be empty", nameof(profileUuid));
        }

        var scepPayload = BuildScepPayload(
            scepUrl,
            challenge,
            subjectCommonName,
            subjectAltNames,
            caFingerprintBase64,
            payloadUuid);

        return LoadTemplate(ProfileTemplateFile)
            .Replace("$SCEP_PAYLOAD$", scepPayload)
            .Replace("$PROFILE_UUID$", profileUuid);
    }

    public static string BuildScepPayload(
        string scepUrl,
        string challenge,
        string subjectCommonName,
        IReadOnlyList<AppleScepSanEntry>? subjectAltNames,
        string caFingerprintBase64,
        string payloadUuid,
        int keyUsage = 1,
        int retries = 10,
        int retryDelay = 10)
    {
        if (string.IsNullOrWhiteSpace(scepUrl))
        {
            throw new ArgumentException("SCEP URL cannot be empty", nameof(scepUrl));
        }

        if (string.IsNullOrWhiteSpace(challenge))
        {
            throw new ArgumentException("SCEP challenge cannot be empty", nameof(challenge));
        }

        if (string.IsNullOrWhiteSpace(subjectCommonName))
        {
            throw new ArgumentException("Subject common name cannot be empty", nameof(subjectCommonName));
        }

        if (string.IsNullOrWhiteSpace(caFingerprintBase64))
        {
            throw new ArgumentException("CA fingerprint cannot be empty", nameof(caFingerprintBase64));
        }

        if (string.IsNullOrWhiteSpace(payloadUuid))
        {
            throw new ArgumentException("Payload UUID cannot be empty", nameof(payloadUuid));
        }

        // The defaults of key usage 1, 10 retries and a retry delay of 10 apply unless the caller
        // passes other values. The challenge and URL are escaped; the integers are written with
        // ToString.
        return LoadTemplate(ScepPayloadTemplateFile)
            .Replace("$SCEP_CA_FINGERPRINT$", caFingerprintBase64)
            .Replace("$SCEP_CHALLENGE$", SecurityElement.Escape(challenge))
            .Replace("$SCEP_SUBJECT$", BuildSubjectXml(subjectCommonName))
            .Replace("$SCEP_SUBJECT_ALT_NAME$", BuildSubjectAltNameXml(subjectAltNames))
            .Replace("$SCEP_URL$", SecurityElement.Escape(scepUrl))
            .Replace("$SCEP_KEY_USAGE$", keyUsage.ToString())
            .Replace("$SCEP_RETRIES$", retries.ToString())
            .Replace("$SCEP_RETRY_DELAY$", retryDelay.ToString())
            .Replace("$SCEP_PAYLOAD_UUID$", payloadUuid)
            .TrimEnd();
    }

    private static string BuildSubjectXml(string subjectCommonName)
    {
        return LoadTemplate(SubjectNameTemplateFile)
            .Replace("$SUBJECT_COMMON_NAME$", SecurityElement.Escape(subjectCommonName.Trim()))
            .TrimEnd();
    }

    private static string BuildSubjectAltNameXml(IReadOnlyList<AppleScepSanEntry>? subjectAltNames)
    {
        // Null input, or input whose values are all blank, yields an empty string, so the
        // placeholder simply disappears from the payload.
        if (subjectAltNames == null)
        {
            return string.Empty;
        }

        // Blank values are dropped before grouping, and groups keep the order in which each SAN
        // type is first seen. For example, Dns a, Email b, Dns c gives a dNSName entry with a and
        // c, then an rfc822Name entry with b.
        var groupedSubjectAltNames = subjectAltNames
            .Where(subjectAltName => !string.IsNullOrWhiteSpace(subjectAltName.Value))
            .GroupBy(subjectAltName => subjectAltName.SanType)
            .ToList();

        if (groupedSubjectAltNames.Count == 0)
        {
            return string.Empty;
        }

        var subjectAltNameEntries = new List<string>();

        foreach (var subjectAltNameGroup in groupedSubjectAltNames)
        {
            var values = subjectAltNameGroup
                .Select(subjectAltName => subjectAltName.Value.Trim())
                .ToList();

            // The limit counts only non-blank values, so two UPN entries are accepted when one of
            // them is blank.
            if (subjectAltNameGroup.Key == AppleScepSanType.UserPrincipalName && values.Count > 1)
            {
                throw new ArgumentException(
                    "Only one User Principal Name subject alternative name is allowed.",
                    nameof(subjectAltNames));
            }

            subjectAltNameEntries.Add(BuildSubjectAltNameEntryXml(GetSanTypeKey(subjectAltNameGroup.Key), values));
        }

        return LoadTemplate(SubjectAltNameTemplateFile)
            .Replace("$SUBJECT_ALT_NAME_ENTRIES$", string.Join("\n", subjectAltNameEntries))
            .TrimEnd();
    }

    private static string BuildSubjectAltNameEntryXml(string sanTypeKey, List<string> values)
    {
        // A single value uses the single-value template. Two or more values are each rendered with
        // the value template and then joined inside the multiple-value template.
        if (values.Count == 1)
        {
            return LoadTemplate(SubjectAltNameSingleTemplateFile)
                .Replace("$SUBJECT_ALT_NAME_KEY$", sanTypeKey)
                .Replace("$SUBJECT_ALT_NAME_VALUE$", SecurityElement.Escape(values[0]))
                .TrimEnd();
        }

        var subjectAltNameValues = values
            .Select(value => LoadTemplate(SubjectAltNameValueTemplateFile)
                .Replace("$SUBJECT_ALT_NAME_VALUE$", SecurityElement.Escape(value))
                .TrimEnd())
            .ToList();

        return LoadTemplate(SubjectAltNameMultipleTemplateFile)
            .Replace("$SUBJECT_ALT_NAME_KEY$", sanTypeKey)
            .Replace("$SUBJECT_ALT_NAME_VALUES$", string.Join("\n", subjectAltNameValues))
            .TrimEnd();
    }

    /// <summary>
    /// Maps each SAN type to the key written in the profile. An enum value outside the four handled
    /// ones throws ArgumentOutOfRangeException.
    /// </summary>
    private static string GetSanTypeKey(AppleScepSanType sanType) => sanType switch
    {
        AppleScepSanType.Dns => "dNSName",
        AppleScepSanType.Email => "rfc822Name",
        AppleScepSanType.Uri => "uniformResourceIdentifier",
        AppleScepSanType.UserPrincipalName => "ntPrincipalName",
        _ => throw new ArgumentOutOfRangeException(nameof(sanType), sanType, null)
    };

    internal static string LoadTemplate(string templateFileName)
    {
        // Resources are matched by suffix with a leading dot, so the first resource name ending in
        // "." plus the file name is used whatever its namespace prefix. If none matches, an
        // InvalidOperationException names the file and the assembly.
        var resourceName = _assembly.GetManifestResourceNames()
            .FirstOrDefault(name => name.EndsWith("." + templateFileName, StringComparison.Ordinal))
            ?? throw new InvalidOperationException($"Embedded resource '{templateFileName}' not found in assembly '{_assembly.FullName}'.");

        using Stream stream = _assembly.GetManifestResourceStream(resourceName)!;
        using StreamReader reader = new(stream, Encoding.UTF8);
        return reader.ReadToEnd();
    }

    /// <summary>
    /// The field is declared after LoadTemplate but initialized before its first use, so it is set
    /// by the time LoadTemplate reads it.
    /// </summary>
    private static readonly Assembly _assembly = typeof(AppleScepProfileBuilder).Assembly;
}
