/*
 * Builds Wi-Fi profile text for Apple and Windows clients by applying chained string.Replace calls
 * to a template the caller passes in. The Apple methods first build certificate fragments. They
 * make one new uppercase GUID for the root certificate and one for the issuing certificate. Each
 * GUID goes into that certificate's fragment and into the payload-certificate fragment, so the
 * references in the profile match the certificate entries. The fragment templates come either from
 * the caller or, in two of the methods, from files under the application base directory that are
 * read on every call. The Windows methods insert the root CA thumbprint split into byte pairs, the
 * SSID as uppercase hex and a WPA label.
 */
using System;
using System.IO;
using System.Security;
using System.Text;

// Service class to handle the replacement of Wi-Fi profile values dynamically

namespace EZRadiusCentral.Shared.Services
{
    /// <summary>
    /// Fills Wi-Fi profile templates by plain string replacement of $NAME$ placeholders, with
    /// network, profile and display names XML-escaped; placeholders missing from a template are left
    /// alone, and any not replaced stay in the output as literal text.
    /// </summary>
    public static class WifiReplacementService
    {
        /// <summary>
        /// Replace Apple EAP-TLS Values
        /// </summary>
        public static string ReplaceAppleEAPTLSValues(string eapTlsConfig, string rootCACert, string intermediateCACert, string clientCert, string clientKey, string profileName, string ssidName, bool autoJoin, string wpaType, string displayName = "")
        {
            // Generate random GUIDs
            var rootGuid = Guid.NewGuid().ToString().ToUpper();
            // Each GUID is made once here and reused in two places, its own certificate fragment
            // and the payload list. Making a second GUID for either place would break the link
            // between them.
            var caGuid = Guid.NewGuid().ToString().ToUpper();

            // All three helpers return an empty string when their certificate is blank, which
            // removes the matching placeholder from the output. Otherwise they read a template
            // file from disk. A missing file makes the StreamReader constructor throw.
            var rootCa = GetRootCertificateApple(rootCACert, rootGuid);
            var issuingCa = GetIssuingCertificateApple(intermediateCACert, caGuid);
            var payloadCert = GetPayloadCertificate(rootCACert, rootGuid, intermediateCACert, caGuid);

            // Only the exact text "WPA2 Enterprise" gives WPA2. Any other value, including null or
            // a different letter case, gives WPA3.
            var wpa = wpaType == "WPA2 Enterprise" ? "WPA2" : "WPA3";

            // A blank display name becomes "Wifi-Profile-" plus the profile name, so "Office"
            // gives "Wifi-Profile-Office". The overload that takes XML templates uses the bare
            // profile name instead.
            displayName = string.IsNullOrWhiteSpace(displayName) ? $"Wifi-Profile-{profileName}" : displayName;
            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$ROOTCERTIFICATE$", rootCa)
                .Replace("$INTERMEDIATECERTIFICATE$", issuingCa)
                .Replace("$PAYLOADCERTIFICATE$", payloadCert)
                .Replace("$CERTIFICATE$", clientCert)
                .Replace("$PASSWORD$", clientKey)
                .Replace("$PROFILENAME$", SecurityElement.Escape(profileName))
                .Replace("$DISPLAYNAME$", SecurityElement.Escape(displayName))
                .Replace("$SSIDNAME$", SecurityElement.Escape(ssidName))
                .Replace("$WPA$", wpa )
                .Replace("$AutoJoin$", autoJoin ? "true" : "false")
                .Replace("$GUID1$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID2$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID3$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID4$", Guid.NewGuid().ToString().ToUpper());


            return eapTlsConfig;
        }

        /// <summary>
        /// Wraps per-network profile XML the caller has already built into an outer template. It
        /// fills in the version and the escaped profile name, and gives each of two GUID
        /// placeholders its own new GUID.
        /// </summary>
        public static string ReplaceAppleEAPTLSValues(string eapTlsConfig,
            string wifiProfileXmls, string profileVersion, string profileName)
        {
            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$WIFIPROFILES$", wifiProfileXmls)
                .Replace("$GUID1$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID2$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$PROFILEVERSION$", profileVersion)
                .Replace("$PROFILENAME$", SecurityElement.Escape(profileName));

            return eapTlsConfig;
        }

        /// <summary>
        /// Fills one network's entry using XML templates the caller supplies, so nothing is read
        /// from disk. This template has no profile or display name; a $VERSION$ placeholder is
        /// filled instead.
        /// </summary>
        public static string ReplaceAppleWifiProfileEAPTLSValues(string eapTlsConfig,
            string rootCertXmlTemplate, string issuingCertXmlTemplate, string payloadCertificateXmlTemplate,
            string rootCACert, string intermediateCACert,
            string clientCert, string clientKey,
            string version, string ssidName, bool autoJoin, string wpaType)
        {
            // Generate random GUIDs
            var rootGuid = Guid.NewGuid().ToString().ToUpper();
            var caGuid = Guid.NewGuid().ToString().ToUpper();

            // The Replace helpers return an empty string for a blank certificate, just as the
            // file-based helpers do, so that section drops out of the output.
            var rootCa = ReplaceRootCertificateValues(rootCACert, rootGuid, rootCertXmlTemplate);
            var issuingCa = ReplaceIssuingCertificateValues(intermediateCACert, caGuid, issuingCertXmlTemplate);
            var payloadCert = ReplacePayloadCertificateValues(rootCACert, rootGuid, intermediateCACert, caGuid, payloadCertificateXmlTemplate);
            var wpa = wpaType == "WPA2 Enterprise" ? "WPA2" : "WPA3";

            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$ROOTCERTIFICATE$", rootCa)
                .Replace("$INTERMEDIATECERTIFICATE$", issuingCa)
                .Replace("$PAYLOADCERTIFICATE$", payloadCert)
                .Replace("$CERTIFICATE$", clientCert)
                .Replace("$PASSWORD$", clientKey)
                .Replace("$SSIDNAME$", SecurityElement.Escape(ssidName))
                .Replace("$WPA$", wpa)
                .Replace("$AutoJoin$", autoJoin ? "true" : "false")
                .Replace("$GUID1$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID2$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$VERSION$", version);


            return eapTlsConfig;
        }



        /// <summary>
        /// Same result as the first EAP-TLS overload, but the three certificate fragment templates
        /// come from the caller instead of from files.
        /// </summary>
        public static string ReplaceAppleEAPTLSValues(string eapTlsConfig,
            string rootCACert, string intermediateCACert,
            string clientCert, string clientKey,
            string profileName, string ssidName, bool autoJoin, string wpaType,
            string displayName,
            string rootCertXmlTemplate, string issuingCertXmlTemplate, string payloadCertificateXmlTemplate)
        {
            // Generate random GUIDs
            var rootGuid = Guid.NewGuid().ToString().ToUpper();
            var caGuid = Guid.NewGuid().ToString().ToUpper();

            var rootCa = ReplaceRootCertificateValues(rootCACert, rootGuid, rootCertXmlTemplate);
            var issuingCa = ReplaceIssuingCertificateValues(intermediateCACert, caGuid, issuingCertXmlTemplate);
            var payloadCert = ReplacePayloadCertificateValues(rootCACert, rootGuid, intermediateCACert, caGuid, payloadCertificateXmlTemplate);
            var wpa = wpaType == "WPA2 Enterprise" ? "WPA2" : "WPA3";

            // A blank display name falls back to the profile name alone, so "Office" stays
            // "Office".
            displayName = string.IsNullOrWhiteSpace(displayName) ? $"{profileName}" : displayName;

            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$ROOTCERTIFICATE$", rootCa)
                .Replace("$INTERMEDIATECERTIFICATE$", issuingCa)
                .Replace("$PAYLOADCERTIFICATE$", payloadCert)
                .Replace("$CERTIFICATE$", clientCert)
                .Replace("$PASSWORD$", clientKey)
                .Replace("$PROFILENAME$", SecurityElement.Escape(profileName))
                .Replace("$DISPLAYNAME$", SecurityElement.Escape(displayName))
                .Replace("$SSIDNAME$", SecurityElement.Escape(ssidName))
                .Replace("$WPA$", wpa )
                .Replace("$AutoJoin$", autoJoin ? "true" : "false")
                .Replace("$GUID1$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID2$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID3$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID4$", Guid.NewGuid().ToString().ToUpper());


            return eapTlsConfig;
        }
        /// <summary>
        /// Replace Apple EAP-TTLS Values
        /// </summary>
        public static string ReplaceAppleEAPTTLSValues(string eapTlsConfig, string rootCACert, string intermediateCACert, string profileName, string userName, string ssidName, bool autoJoin, string wpaType)
        {
            // Generate random GUIDs
            var rootGuid = Guid.NewGuid().ToString().ToUpper();
            var caGuid = Guid.NewGuid().ToString().ToUpper();

            // Uses the same file-based templates as the first EAP-TLS overload. There is no client
            // certificate or key in this path, and the user name goes in without XML escaping.
            var rootCa = GetRootCertificateApple(rootCACert, rootGuid);
            var issuingCa = GetIssuingCertificateApple(intermediateCACert, caGuid);
            var payloadCert = GetPayloadCertificate(rootCACert, rootGuid, intermediateCACert, caGuid);

            var wpa = wpaType == "WPA2 Enterprise" ? "WPA2" : "WPA3";

            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$ROOTCERTIFICATE$", rootCa)
                .Replace("$INTERMEDIATECERTIFICATE$", issuingCa)
                .Replace("$PAYLOADCERTIFICATE$", payloadCert)
                .Replace("$PROFILENAME$", SecurityElement.Escape(profileName))
                .Replace("$SSIDNAME$", SecurityElement.Escape(ssidName))
                .Replace("$UserName$", userName)
                .Replace("$AutoJoin$", autoJoin ? "true" : "false")
                .Replace("$WPA$", wpa )
                .Replace("$GUID1$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID2$", Guid.NewGuid().ToString().ToUpper())
                .Replace("$GUID3$", Guid.NewGuid().ToString().ToUpper());


            return eapTlsConfig;
        }

        /// <summary>
        /// Replace Windows EAP-TTLS Values
        /// </summary>
        public static string ReplaceWindowsEAPTTLSValues(string eapTlsConfig, string rootCAThumbprint, string ssidName, string wpa)
        {
            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$CAThumbprint$", AddSpaces(rootCAThumbprint))
                .Replace("$SSIDHEX$", ConvertStringToHex(ssidName))
                .Replace("$SSIDNAME$", SecurityElement.Escape(ssidName))
                .Replace("$WPA$", (wpa == "WPA2 Enterprise" ? "WPA2" : "WPA3ENT"));

            return eapTlsConfig;
        }

        /// <summary>
        /// Performs the same substitutions as the EAP-TTLS method above; only the template the
        /// caller passes differs. On the Windows side the non-WPA2 label is "WPA3ENT", not the
        /// Apple label "WPA3". AddSpaces throws if the thumbprint is null or has an odd length.
        /// </summary>
        public static string ReplaceWindowsEAPTLSValues(string eapTlsConfig, string rootCAThumbprint, string ssidName, string wpa)
        {
            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$CAThumbprint$", AddSpaces(rootCAThumbprint))
                .Replace("$SSIDHEX$", ConvertStringToHex(ssidName))
                .Replace("$SSIDNAME$", SecurityElement.Escape(ssidName))
                .Replace("$WPA$", (wpa == "WPA2 Enterprise" ? "WPA2" : "WPA3ENT"));

            return eapTlsConfig;
        }

        /// <summary>
        /// Adds $IssuerHash$, which is filled with rootCAIssuer exactly as given, with no spacing
        /// or escaping.
        /// </summary>
        public static string ReplaceWindowsEAPTLSValues(string eapTlsConfig, string rootCAThumbprint, string ssidName, string wpa, string rootCAIssuer)
        {
            // Perform replacements
            eapTlsConfig = eapTlsConfig
                .Replace("$CAThumbprint$", AddSpaces(rootCAThumbprint))
                .Replace("$SSIDHEX$", ConvertStringToHex(ssidName))
                .Replace("$SSIDNAME$", SecurityElement.Escape(ssidName))
                .Replace("$IssuerHash$", rootCAIssuer)
                .Replace("$WPA$", (wpa == "WPA2 Enterprise" ? "WPA2" : "WPA3ENT"));

            return eapTlsConfig;
        }
        /// <summary>
        /// Replace the $PAYLOADCERTIFICATE$ with root and intermediate UUIDs if certificates are present, or remove it if not
        /// </summary>
        private static string ReplacePayloadCertificateValues(string rootCA, string rootGuid, string intermediateCA, string intermediateGuid, string payloadCertificateXmlTemplate)
        {
            // Returns empty only when both certificates are blank. If just one is present, the
            // other's UUID slot becomes empty. For example, a root CA with no intermediate gives
            // the root GUID inside a string element and nothing for the issuing certificate.
            if (string.IsNullOrWhiteSpace(rootCA) && string.IsNullOrWhiteSpace(intermediateCA))
            {
                return string.Empty;
            }

            return payloadCertificateXmlTemplate
                .Replace("$ROOT_CERT_UUID$", !string.IsNullOrWhiteSpace(rootCA) ? $"<string>{rootGuid}</string>" : string.Empty)
                .Replace("$ISSUING_CERT_UUID$", !string.IsNullOrWhiteSpace(intermediateCA) ? $"<string>{intermediateGuid}</string>" : string.Empty );
        }

        /// <summary>
        /// Replace $ROOTCERTIFICATE$ if the rootCA is present, otherwise remove the entire section
        /// </summary>
        private static string ReplaceRootCertificateValues(string rootCA, string rootGuid, string rootCertXmlTemplate)
        {
            // If the root CA is missing, return an empty string to remove the section
            if (string.IsNullOrWhiteSpace(rootCA))
            {
                return string.Empty;
            }
            return rootCertXmlTemplate
                .Replace("$ROOTCA$", rootCA)
                .Replace("$GUID$", rootGuid);
        }

        /// <summary>
        /// Replace $INTERMEDIATECERTIFICATE$ if the intermediateCA is present, otherwise remove the entire section
        /// </summary>
        private static string ReplaceIssuingCertificateValues(string intermediateCA, string caGuid, string issuingCertXmlTemplate)
        {
            // If the intermediate CA is missing, return an empty string to remove the section
            if (string.IsNullOrWhiteSpace(intermediateCA))
            {
                return string.Empty;
            }
            return issuingCertXmlTemplate
                .Replace("$INTERMEDIATECA$", intermediateCA)
                .Replace("$GUID$", caGuid);

        }

        /// <summary>
        /// Convert the ssid string to hex
        /// </summary>
        private static string ConvertStringToHex(string input)
        {
            // Each UTF-8 byte becomes two hex digits, and the result is uppercased. "Lab" gives
            // 4C6162, and a non-ASCII "é" takes two bytes, C3A9. A null SSID throws from GetBytes.
            var hex = new StringBuilder();

            foreach (byte b in Encoding.UTF8.GetBytes(input))
            {
                hex.AppendFormat("{0:x2}", b);
            }

            return hex.ToString().ToUpper();
        }

        /// <summary>
        /// Get the payload certificate information using the certs
        /// </summary>
        private static string GetPayloadCertificate(string rootCA, string rootGuid, string intermediateCA, string intermediateGuid)
        {
            // Repeats the blank check from ReplacePayloadCertificateValues so the template file is
            // not opened when neither certificate is present.
            if (string.IsNullOrWhiteSpace(rootCA) && string.IsNullOrWhiteSpace(intermediateCA))
            {
                return string.Empty;
            }

            // The template is read under WifiProfiles/Apple in the application base directory on
            // each call. No result is cached.
            using (StreamReader reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "//WifiProfiles//Apple//PayloadCertificate.xml"))
            {

                var template = reader.ReadToEnd();
                return ReplacePayloadCertificateValues(rootCA, rootGuid, intermediateCA, intermediateGuid, template);
            }
        }

        /// <summary>
        /// Get the filled in root cert XML for Apple
        /// </summary>
        private static string GetRootCertificateApple(string rootCA, string rootGuid)
        {
            // Check if the root CA exists
            if (string.IsNullOrWhiteSpace(rootCA))
            {
                // If no root CA, return empty to signal removal
                return string.Empty;
            }

            using (StreamReader reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "//WifiProfiles//Apple//rootCert.xml"))
            {
                var template = reader.ReadToEnd();
                return ReplaceRootCertificateValues(rootCA, rootGuid, template);
            }
        }


        /// <summary>
        /// Get the filled in issuing cert XML for Apple
        /// </summary>
        private static string GetIssuingCertificateApple(string intermediateCA, string caGuid)
        {
            // Check if the intermediate CA exists
            if (string.IsNullOrWhiteSpace(intermediateCA))
            {
                // If no intermediate CA, return empty to signal removal
                return string.Empty;
            }

            // Opened only when the intermediate certificate is non-blank.
            using (StreamReader reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "//WifiProfiles//Apple//issuingCert.xml"))
            {
                // Makes the same two substitutions as ReplaceIssuingCertificateValues, applied
                // inline to the file's contents.
                var template = reader.ReadToEnd();
                // Replace intermediate CA placeholders with actual data
                return template
                    .Replace("$INTERMEDIATECA$", intermediateCA)
                    .Replace("$GUID$", caGuid); 
            }
        }

        /// <summary>
        /// Splits the input into two-character groups joined by single spaces, so "A1B2C3" gives
        /// "A1 B2 C3" and an empty string gives an empty string. An odd-length input throws
        /// ArgumentOutOfRangeException on the last Substring.
        /// </summary>
        private static string AddSpaces(string input)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < input.Length; i += 2)
            {
                // Skipping the separator on the first pass keeps any leading space out of the
                // result.
                if (i > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(input.Substring(i, 2));
            }
            return sb.ToString();
        }
    }
}
