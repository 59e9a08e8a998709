using SSHManWeb.Shared.Models;
using System.Numerics;

namespace eldetra.Shared.Models;

/// <summary>
/// Shared names and values of the CA portal. Callers change the EKU objects and the algorithm
/// lists they get, so every read of those hands out new objects.
/// </summary>
public static class ELDETRAConstants
{
    public static EKUModel SERVERAUTHENTICATIONEKU => new("1.3.6.1.5.5.7.3.1", "Server Authentication");
    public static EKUModel CLIENTAUTHENTICATIONEKU => new("1.3.6.1.5.5.7.3.2", "Client Authentication");
    public static EKUModel CODESIGNINGEKU => new("1.3.6.1.5.5.7.3.3", "Code Signing");
    public static EKUModel IPSECUSERNEKU => new("1.3.6.1.5.5.7.3.7", "IP Security User");
    public static EKUModel SmartCardLogonEKU => new("1.3.6.1.4.1.311.20.2.2", "Smart Card Logon");
    public static EKUModel KDCAuthForDCsEKU => new("1.3.6.1.5.2.3.5", "KDC Authentication");
    public static EKUModel AnyEKU => new("2.5.29.37.0", "Any Purpose");

    /// <summary>The EKUs a template can offer, in the order they are shown.</summary>
    public static List<EKUModel> AVAILABLEEKUS =>
    [
        SERVERAUTHENTICATIONEKU, CLIENTAUTHENTICATIONEKU, CODESIGNINGEKU, IPSECUSERNEKU, SmartCardLogonEKU,
        KDCAuthForDCsEKU, AnyEKU
    ];

    /// <summary>The key usages a self-service profile can select.</summary>
    public static IReadOnlyList<string> ALLOWEDKEYUSAGES { get; } =
        ["Digital Signature", "Non Repudiation", "Key Encipherment", "Data Encipherment", "Key Agreement"];

    /// <summary>The domain restrictions a template can have.</summary>
    public static IReadOnlyList<string> ALLOWDOMAINTYPES { get; } = ["Allow Specific Domains", "Allow All Domains"];

    /// <summary>The subject alternative name types an SSL template can allow.</summary>
    public static IReadOnlyList<string> AllowedSSLSans { get; } = ["DNS", "IP Address", "Email", "URI"];

    /// <summary>The stored code of a SAN type: its GeneralName tag (RFC 5280), -1 for an unknown type.</summary>
    public static int ConvertSubjectAltToInt(string subjectAltType)
    {
        return subjectAltType switch
        {
            "Email" => 1,
            "DNS" => 2,
            "URI" => 6,
            "IP Address" => 7,
            _ => -1
        };
    }

    /// <summary>
    /// Reads the comma-joined SAN codes of a template back into one entry per allowed SAN type. A
    /// template that stored none, as a new one does, allows DNS and IP Address.
    /// </summary>
    public static List<APIResultModel> ConvertDbSubjectAltToAPIResult(string? allowedSubjectAltTypes)
    {
        if (string.IsNullOrWhiteSpace(allowedSubjectAltTypes))
        {
            return [.. AllowedSSLSans.Select(type => new APIResultModel(type is "DNS" or "IP Address", type))];
        }
        var codes = allowedSubjectAltTypes.Split(',', StringSplitOptions.TrimEntries);
        return [.. AllowedSSLSans.Select(type => new APIResultModel(codes.Contains(ConvertSubjectAltToInt(type).ToString()), type))];
    }

    public static List<APIResultModel> DefaultHashingAlgorithms =>
        [new(true, "SHA256"), new(true, "SHA384"), new(true, "SHA512")];

    public static List<APIResultModel> DefaultEncryptionAlgorithms =>
        [new(true, "AES256"), new(true, "AES192"), new(true, "AES128"), new(true, "3DES")];

    /// <summary>
    /// The country part of a subject, "C=" and the code. A value that already has the prefix is
    /// kept, so applying it twice gives the same result; a blank code gives an empty string.
    /// </summary>
    public static string BuildSubjectCountryCode(string? countryCode)
    {
        if (string.IsNullOrWhiteSpace(countryCode))
        {
            return string.Empty;
        }
        string code = countryCode.Trim();
        return code.Replace(" ", "").StartsWith("C=", StringComparison.OrdinalIgnoreCase) ? code : "C=" + code;
    }

    /// <summary>
    /// The key type of the RSA key that decrypts SCEP requests for a CA: the CA's own type when it
    /// is RSA, else "RSA 4096".
    /// </summary>
    public static string GetRSAEncryptionKeyType(string? caKeyType)
    {
        return caKeyType != null && caKeyType.StartsWith("RSA", StringComparison.OrdinalIgnoreCase) ? caKeyType : "RSA 4096";
    }

    public static IReadOnlyList<string> EntraDeviceEnrollmentPlaceholders { get; } = ["DeviceID"];
    public static IReadOnlyList<string> KerberosDeviceEnrollmentPlaceholders { get; } = ["DeviceName", "DNSName", "Realm", "DeviceSID"];
    public static IReadOnlyList<string> KerberosPerDevicePlaceholders { get; } = ["DeviceName", "DNSName", "DeviceSID"];

    /// <summary>The SAN URI that maps a certificate strongly to a device's SID in Active Directory.</summary>
    public static string GetDeviceEnrollmentSIDURI(string deviceSID) => "tag:microsoft.com,2022-09-14:sid:" + deviceSID;

    /// <summary>The SAN URI of an Entra device id.</summary>
    public static string GetEntraDeviceIDURI(string deviceID) => "urn:uuid:" + deviceID;

    /// <summary>A template OID under the UUID arc 2.25 (ITU-T X.667) made from the GUID.</summary>
    public static string GetDeviceEnrollmentTemplateOID(Guid templateGuid)
    {
        return "2.25." + new BigInteger(templateGuid.ToByteArray(bigEndian: true), isUnsigned: true, isBigEndian: true);
    }

    /// <summary>The template name of a device enrollment profile in the enrollment policy.</summary>
    public static string GetDeviceEnrollmentTemplateName(string profileID) => "DeviceEnrollment-" + profileID;
}
