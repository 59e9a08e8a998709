/*
 * Produces a Wi-Fi profile for TTLS authentication from an embedded template, reusing
 * AppleWifiTrustMaterialBuilder for trusted certificate payloads, anchor UUIDs and trusted server
 * names. Unlike the SCEP variant it embeds no enrollment payload. Only the Wi-Fi payload UUID and
 * the profile UUID are generated, fresh on each call.
 */
using System;
using System.Collections.Generic;
using System.Security;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Services;

public static class AppleWifiTtlsProfileBuilder
{
    private const string ProfileTemplateFile = "wifi-ttls.mobileconfig";

    public static string Build(
        string ssid,
        string encryptionType,
        bool autoJoin,
        bool hiddenNetwork,
        AppleProfilePayloadScope payloadScope,
        string? userName,
        IReadOnlyList<string>? serverTrustCertificates,
        IReadOnlyList<string>? trustedServerNames,
        string profileDisplayName)
    {
        // SSID, encryption type and display name must be non-blank, while the user name and both
        // trust lists may be null.
        if (string.IsNullOrWhiteSpace(ssid)) throw new ArgumentException("SSID cannot be empty", nameof(ssid));
        if (string.IsNullOrWhiteSpace(encryptionType)) throw new ArgumentException("Encryption type cannot be empty", nameof(encryptionType));
        if (string.IsNullOrWhiteSpace(profileDisplayName)) throw new ArgumentException("Profile display name cannot be empty", nameof(profileDisplayName));

        var wifiPayloadUuid = Guid.NewGuid().ToString();
        var profileUuid = Guid.NewGuid().ToString();
        var trustMaterial = AppleWifiTrustMaterialBuilder.Build(serverTrustCertificates);
        var trustedCertificatesXml = trustMaterial.PayloadXml;
        var serverTrustAnchorsXml = trustMaterial.ArrayXml;
        // Any scope other than User maps to System.
        var payloadScopeValue = payloadScope == AppleProfilePayloadScope.User ? "User" : "System";
        // A null or empty user name becomes an empty string. Any other value, including
        // whitespace, is escaped but not trimmed.
        var escapedUserName = string.IsNullOrEmpty(userName) ? string.Empty : SecurityElement.Escape(userName);

        // Text values are escaped, while UUIDs and trust XML are inserted as built. Absent trust
        // material leaves empty strings in place of its placeholders.
        return AppleScepProfileBuilder.LoadTemplate(ProfileTemplateFile)
            .Replace("$TRUSTED_CERTIFICATES$", trustedCertificatesXml)
            .Replace("$SERVER_TRUST_ANCHORS$", serverTrustAnchorsXml)
            .Replace(
                "$TLS_TRUSTED_SERVER_NAMES$",
                AppleWifiTrustMaterialBuilder.BuildTrustedServerNames(trustedServerNames))
            .Replace("$WIFI_PAYLOAD_UUID$", wifiPayloadUuid)
            .Replace("$AUTO_JOIN$", autoJoin ? "true" : "false")
            .Replace("$HIDDEN_NETWORK$", hiddenNetwork ? "true" : "false")
            .Replace("$PAYLOAD_SCOPE$", payloadScopeValue)
            .Replace("$PROFILE_UUID$", profileUuid)
            .Replace("$USER_NAME$", escapedUserName)
            .Replace("$ENCRYPTION_TYPE$", SecurityElement.Escape(encryptionType))
            .Replace("$PROFILE_DISPLAY_NAME$", SecurityElement.Escape(profileDisplayName))
            .Replace("$SSID$", SecurityElement.Escape(ssid));
    }
}
