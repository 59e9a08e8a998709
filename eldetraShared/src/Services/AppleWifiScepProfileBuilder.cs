/*
 * Produces a Wi-Fi profile that enrolls its client certificate through SCEP. It combines a payload
 * from AppleScepProfileBuilder.BuildScepPayload with trusted certificate payloads and trust lists
 * from AppleWifiTrustMaterialBuilder in one embedded template. Three fresh GUIDs are generated per
 * call, and the SCEP payload UUID is both embedded in that payload and substituted into the outer
 * template.
 */
using System;
using System.Collections.Generic;
using System.Security;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Services;

public static class AppleWifiScepProfileBuilder
{
    private const string ProfileTemplateFile = "wifi-scep.mobileconfig";

    public static string Build(
        string ssid,
        string encryptionType,
        bool autoJoin,
        bool hiddenNetwork,
        AppleProfilePayloadScope payloadScope,
        string scepUrl,
        string challenge,
        string subjectCommonName,
        IReadOnlyList<AppleScepSanEntry>? subjectAltNames,
        IReadOnlyList<string>? serverTrustCertificates,
        IReadOnlyList<string>? trustedServerNames,
        string caFingerprintBase64,
        string profileDisplayName)
    {
        // Only the Wi-Fi fields are checked here. The SCEP URL, challenge, common name,
        // fingerprint and payload UUID are validated by BuildScepPayload, which throws
        // ArgumentException on blank values.
        if (string.IsNullOrWhiteSpace(ssid))
        {
            throw new ArgumentException("SSID cannot be empty", nameof(ssid));
        }

        if (string.IsNullOrWhiteSpace(encryptionType))
        {
            throw new ArgumentException("Encryption type cannot be empty", nameof(encryptionType));
        }

        if (string.IsNullOrWhiteSpace(profileDisplayName))
        {
            throw new ArgumentException("Profile display name cannot be empty", nameof(profileDisplayName));
        }

        var scepPayloadUuid = Guid.NewGuid().ToString();
        var wifiPayloadUuid = Guid.NewGuid().ToString();
        var profileUuid = Guid.NewGuid().ToString();
        // Overrides the SCEP defaults of 1, 10 and 10 with key usage 5, 3 retries and a retry
        // delay of 30.
        var scepPayload = AppleScepProfileBuilder.BuildScepPayload(
            scepUrl,
            challenge,
            subjectCommonName,
            subjectAltNames,
            caFingerprintBase64,
            scepPayloadUuid,
            keyUsage: 5,
            retries: 3,
            retryDelay: 30);
        var trustMaterial = AppleWifiTrustMaterialBuilder.Build(serverTrustCertificates);
        var trustedCertificatesXml = trustMaterial.PayloadXml;
        var serverTrustAnchorsXml = trustMaterial.ArrayXml;
        // Any scope other than User, including enum values without a name, maps to System.
        var payloadScopeValue = payloadScope == AppleProfilePayloadScope.User ? "User" : "System";

        // Empty trust material or an empty server-name list replaces its placeholder with an empty
        // string, and the booleans are written as lowercase true or false.
        return AppleScepProfileBuilder.LoadTemplate(ProfileTemplateFile)
            .Replace("$TRUSTED_CERTIFICATES$", trustedCertificatesXml)
            .Replace("$SCEP_PAYLOAD$", scepPayload)
            .Replace("$SERVER_TRUST_ANCHORS$", serverTrustAnchorsXml)
            .Replace(
                "$TLS_TRUSTED_SERVER_NAMES$",
                AppleWifiTrustMaterialBuilder.BuildTrustedServerNames(trustedServerNames))
            .Replace("$SCEP_PAYLOAD_UUID$", scepPayloadUuid)
            .Replace("$WIFI_PAYLOAD_UUID$", wifiPayloadUuid)
            .Replace("$AUTO_JOIN$", autoJoin ? "true" : "false")
            .Replace("$HIDDEN_NETWORK$", hiddenNetwork ? "true" : "false")
            .Replace("$PAYLOAD_SCOPE$", payloadScopeValue)
            .Replace("$PROFILE_UUID$", profileUuid)
            .Replace("$ENCRYPTION_TYPE$", SecurityElement.Escape(encryptionType))
            .Replace("$PROFILE_DISPLAY_NAME$", SecurityElement.Escape(profileDisplayName))
            .Replace("$SSID$", SecurityElement.Escape(ssid));
    }
}
