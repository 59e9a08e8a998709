/*
 * Works out what a device enrollment certificate will contain and builds a string description of
 * it that can be compared. ResolveIssuedContent narrows the profile's EKUs to those the template
 * supports and clamps the lifetime. DescribeProfileCertificateContent passes that result, the key
 * settings, the offered providers and the parsed SAN list to DescribeCertificateContent. That
 * method joins them into one pipe-separated string, so two pending requests can be compared by
 * string equality. The other helpers pick defaults and placeholders by attestation source, read,
 * canonicalize and resolve SAN JSON, and check that an issued DN keeps the order and values the
 * device wrote.
 */
using eldetra.Shared.Models;
using Org.BouncyCastle.Asn1.X509;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace eldetra.Shared.Services
{
    /// <summary>
    /// Resolves the certificate content issued by device enrollment alongside the subject and SAN.
    /// </summary>
    public static class DeviceEnrollmentCertificateContentService
    {
        #region Properties
        /// <summary>
        /// Supported SAN types in their canonical casing. ReadEditableSubjectAltNameType returns
        /// these exact strings, so 'dns' read from storage becomes 'DNS'.
        /// </summary>
        public static readonly IReadOnlyList<string> EditableSubjectAltNameTypes = [
            "DNS",
            "URI"
        ];
        #endregion // Properties


        #region Methods

        /// <summary>
        /// Resolves the certificate content issued by a device enrollment request.
        /// </summary>
        /// <param name="allowedEKUs">The profile's EKU policy.</param>
        /// <param name="certificateLifetimeDays">The profile's certificate lifetime in days.</param>
        /// <param name="templateEKUs">The EKUs already supported by the backing template.</param>
        /// <param name="templateMaxLifetimeDays">The backing template's maximum issuance lifetime in days.</param>
        /// <returns>The resolved issued EKUs and lifetime.</returns>
        public static DeviceEnrollmentIssuedContentModel ResolveIssuedContent(
            string allowedEKUs,
            int certificateLifetimeDays,
            IReadOnlyList<string> templateEKUs,
            int templateMaxLifetimeDays
        )
        {
            // allowedEKUs may be null and is treated as an empty policy, which issues no EKUs.
            // templateEKUs must not be null.
            ArgumentNullException.ThrowIfNull( templateEKUs );

            // An EKU is issued only if it is not refused for device enrollment and the template
            // lists it, compared case-insensitively. Duplicates that differ only in case collapse
            // to the first spelling in the policy. For example, a policy of X, x and Y against a
            // template listing only X issues just X.
            var issuedEKUs = ELDETRAObjectValidatorService
                .SplitDeviceEnrollmentPolicyList( allowedEKUs ?? string.Empty )
                .Where( allowedEKU => !ELDETRAObjectValidatorService.IsRefusedDeviceEnrollmentEKU( allowedEKU ) )
                .Where( allowedEKU => templateEKUs
                    .Any( templateEKU => templateEKU.Equals( allowedEKU, StringComparison.OrdinalIgnoreCase ) ) )
                .Distinct( StringComparer.OrdinalIgnoreCase )
                .ToList();

            var lifetimeDays = certificateLifetimeDays;
            // A zero or negative profile lifetime means the template maximum is used. A positive
            // lifetime is capped by the template maximum only when that maximum is positive. For
            // example, 730 against 365 gives 365, 0 against 365 gives 365, and 90 against 0 stays
            // 90.
            if ( certificateLifetimeDays <= 0 )
            {
                lifetimeDays = templateMaxLifetimeDays;
            }
            else if ( templateMaxLifetimeDays > 0 && certificateLifetimeDays > templateMaxLifetimeDays )
            {
                lifetimeDays = templateMaxLifetimeDays;
            }

            return new DeviceEnrollmentIssuedContentModel(
                issuedEKUs,
                lifetimeDays
            );
        }

        /// <summary>
        /// Describes the content for a pending device enrollment that can be authorized as one certificate issuance request.
        /// </summary>
        /// <param name="issuedContent">The EKUs and lifetime to issue.</param>
        /// <param name="keyUsages">The template key usages permitted by policy.</param>
        /// <param name="keyAlgorithm">The requested key algorithm.</param>
        /// <param name="minimumKeyLength">The requested minimum key length.</param>
        /// <param name="offeredCryptoProviders">The crypto providers offered to the device.</param>
        /// <param name="requireTPM">Whether the device must use a TPM-backed key.</param>
        /// <param name="subjectNameFormat">The resolved subject name format.</param>
        /// <param name="subjectAltNamesFormat">The resolved subject alternative name format.</param>
        /// <returns>A stable description of the issued certificate content.</returns>
        public static string DescribeCertificateContent(
            DeviceEnrollmentIssuedContentModel issuedContent,
            IReadOnlyList<string> keyUsages,
            string keyAlgorithm,
            int minimumKeyLength,
            IReadOnlyList<string> offeredCryptoProviders,
            bool requireTPM,
            string subjectNameFormat,
            IReadOnlyList<SubjectAlternateNameModel> subjectAltNamesFormat
        )
        {
            ArgumentNullException.ThrowIfNull( issuedContent );
            ArgumentNullException.ThrowIfNull( keyUsages );
            ArgumentNullException.ThrowIfNull( offeredCryptoProviders );
            ArgumentNullException.ThrowIfNull( subjectAltNamesFormat );

            // The field order in the joined string is fixed, and each part is made stable where
            // its order carries no meaning. EKUs are uppercased and sorted ordinally, and key
            // usages are sorted ordinally without case folding. Providers keep their order,
            // because that order is the priority offered to the device. SAN definitions are
            // serialized as JSON in list order, so the same SANs in a different order describe
            // different content.
            return string.Join(
                "|",
                string.Join(",", issuedContent.IssuedEKUs.Select( issuedEKU => issuedEKU.ToUpperInvariant() ).Order( StringComparer.Ordinal )),
                issuedContent.LifetimeDays.ToString(),
                string.Join(",", keyUsages.Order( StringComparer.Ordinal )),
                string.Join(",", offeredCryptoProviders),
                keyAlgorithm ?? string.Empty,
                minimumKeyLength.ToString(),
                requireTPM.ToString(),
                subjectNameFormat ?? string.Empty,
                JsonSerializer.Serialize( subjectAltNamesFormat )
            );
        }

        /// <summary>
        /// Describes the certificate content for a configured pending profile request.
        /// </summary>
        /// <param name="profile">The profile configuration.</param>
        /// <param name="templateEKUs">The EKUs already supported by the backing template.</param>
        /// <param name="templateMaxLifetimeDays">The backing template's maximum issuance lifetime in days.</param>
        /// <param name="templateKeyUsage">The comma separated key usages supported by the backing template.</param>
        /// <returns>A stable profile-level description of the issued certificate content.</returns>
        public static string DescribeProfileCertificateContent(
            DBDeviceEnrollmentProfile profile,
            IReadOnlyList<string> templateEKUs,
            int templateMaxLifetimeDays,
            string templateKeyUsage
        )
        {
            ArgumentNullException.ThrowIfNull( profile );
            ArgumentNullException.ThrowIfNull( templateEKUs );

            var issuedContent = ResolveIssuedContent(
                profile.AllowedEKUs,
                profile.CertificateLifetimeDays,
                templateEKUs,
                templateMaxLifetimeDays
            );

            // Key usages come from the template, not the profile, and a null template string gives
            // an empty list. SAN JSON that ReadSubjectAltNames rejects is described as an empty
            // SAN list, the same as no SANs.
            return DescribeCertificateContent(
                issuedContent,
                ELDETRAObjectValidatorService.SplitDeviceEnrollmentPolicyList( templateKeyUsage ?? string.Empty ),
                profile.KeyAlgorithm,
                profile.MinimumKeyLength,
                ResolveCryptoProviders( profile.KeyStorageProviders, profile.RequireTPM ),
                profile.RequireTPM,
                profile.SubjectNameFormat,
                ReadSubjectAltNames( profile.SubjectAltNamesFormat ) ?? []
            );
        }

        /// <summary>
        /// Canonicalizes the profile's SAN JSON through the supported editable SAN model.
        /// </summary>
        /// <param name="profile">The profile configuration to canonicalize.</param>
        public static void CanonicalizeSubjectAltNamesFormat( DBDeviceEnrollmentProfile profile )
        {
            ArgumentNullException.ThrowIfNull( profile );

            // Invalid JSON, or a list containing null, causes an early return and stays stored as
            // it is. Blank text reads as an empty list and is rewritten as serialized JSON below.
            var requestedSubjectAltNames = ReadSubjectAltNames( profile.SubjectAltNamesFormat );
            if ( requestedSubjectAltNames == null )
            {
                return;
            }

            // The default check ignores the case of the SAN type but compares values exactly. For
            // Kerberos, a stored 'dns' with '$DNSName$' folds to the default, while '$dnsname$'
            // stays a custom format.
            if ( IsDefaultSubjectAltNamesFormat(
                    profile.AttestationSource,
                    requestedSubjectAltNames
                ) )
            {
                // Fold default-equivalent configurations back to the canonical default JSON
                // so they do not break pending request equality.
                profile.SubjectAltNamesFormat = SerializeSubjectAltNames(
                    GetDefaultSubjectAltNamesFormat( profile.AttestationSource )
                );
            }
            else
            {
                // Keep custom formats in canonical editable-model shape: supported SAN types
                // use the canonical casing, unsupported types are kept as stored.
                var subjectAltNames = requestedSubjectAltNames
                    .Select( requestedSubjectAltName =>
                        new SubjectAlternateNameModel(
                            ReadEditableSubjectAltNameType( requestedSubjectAltName.SanType ) ?? requestedSubjectAltName.SanType,
                            requestedSubjectAltName.SanValue
                        )
                    )
                    .ToList();

                // Unsupported types keep their stored spelling and values are never changed, so
                // only the casing of DNS and URI types and the JSON layout differ from the stored
                // text.
                profile.SubjectAltNamesFormat = SerializeSubjectAltNames( subjectAltNames );
            }
        }

        /// <summary>
        /// Shapes Device Enrollment crypto provider policy into the value returned to the device.
        /// The Platform Crypto Provider is always preferred first. When TPM is not required, the
        /// remaining provider priority follows the stored provider string, without duplicates.
        /// </summary>
        /// <param name="keyStorageProviders">The stored crypto provider priority list.</param>
        /// <param name="requireTPM">Whether the device must use a TPM-backed key.</param>
        /// <returns>The crypto providers offered to the device.</returns>
        public static List<string> ResolveCryptoProviders( string keyStorageProviders, bool requireTPM )
        {
            // A required TPM overrides the stored list entirely, leaving only the platform
            // provider.
            if ( requireTPM )
            {
                return ["Microsoft Platform Crypto Provider"];
            }

            // The platform provider is removed by exact ordinal match and then re-added at the
            // front. Repeated names are dropped, keeping the first position. For example, a stored
            // list of B, the platform provider, A and B gives the platform provider, then B, then
            // A. A null list gives only the platform provider.
            var requestedCryptoProviders = ELDETRAObjectValidatorService
                .SplitDeviceEnrollmentPolicyList( keyStorageProviders ?? string.Empty )
                .Where( cryptoProvider => cryptoProvider != "Microsoft Platform Crypto Provider" )
                .Distinct( StringComparer.Ordinal )
                .ToList();

            return ["Microsoft Platform Crypto Provider", .. requestedCryptoProviders];
        }

        /// <summary>
        /// Gets the platform default subject name format for the configured attestation source.
        /// Entra profiles default to the joined device GUID while Kerberos profiles default to the computed DNS-style device identity.
        /// </summary>
        /// <param name="attestationSource">The attestation source.</param>
        /// <returns>The default subject name format.</returns>
        public static string GetDefaultSubjectNameFormat( string attestationSource )
        {
            // The comparison is ordinal and case-sensitive, so only exactly 'entra' selects the
            // Entra format. Null, 'Entra' or any other source falls to the Kerberos format, and
            // the other source-based helpers below branch the same way.
            return "entra".Equals( attestationSource ) ? "CN=$DeviceID$" : "CN=$DNSName$";
        }

        /// <summary>
        /// Gets the platform default editable subject alternative name formats for the configured attestation source.
        /// Entra profiles default to no additional SANs while Kerberos profiles default to a DNS SAN.
        /// </summary>
        /// <param name="attestationSource">The attestation source.</param>
        /// <returns>The default editable subject alternative name definitions.</returns>
        public static List<SubjectAlternateNameModel> GetDefaultSubjectAltNamesFormat( string attestationSource )
        {
            // A new list is built on every call, so callers may change the result without
            // affecting later defaults.
            return "entra".Equals( attestationSource )
                ? []
                : [
                    new SubjectAlternateNameModel(
                        "DNS",
                        "$DNSName$"
                    )
                ];
        }

        /// <summary>
        /// Serializes editable subject alternative name definitions in the profile format expected by Device Enrollment.
        /// </summary>
        /// <param name="subjectAltNames">The editable subject alternative name definitions.</param>
        /// <returns>The serialized SAN format JSON.</returns>
        public static string SerializeSubjectAltNames( IReadOnlyList<SubjectAlternateNameModel> subjectAltNames )
        {
            ArgumentNullException.ThrowIfNull( subjectAltNames );

            return JsonSerializer.Serialize( subjectAltNames );
        }

        /// <summary>
        /// Reads stored subject alternative name formats using the shared Device Enrollment SAN model.
        /// Absent or blank values normalize to an empty SAN list for backward-compatible request paths.
        /// Invalid JSON or JSON collections with null entries remain invalid.
        /// </summary>
        /// <param name="subjectAltNames">The stored SAN format JSON.</param>
        /// <returns>The normalized subject alternative name definitions, or null when invalid.</returns>
        public static List<SubjectAlternateNameModel>? ReadSubjectAltNames( string? subjectAltNames )
        {
            // Null, empty and whitespace-only text all read as an empty list, unlike invalid JSON,
            // which returns null.
            if ( string.IsNullOrWhiteSpace( subjectAltNames ) )
            {
                return [];
            }

            try
            {
                var parsedSubjectAltNames = JsonSerializer.Deserialize<List<SubjectAlternateNameModel>>( subjectAltNames );

                // Deserialize returns null for the JSON literal null. That case is treated as
                // invalid, along with any list that contains a null element such as [null].
                return parsedSubjectAltNames == null ||
                    parsedSubjectAltNames.Any( subjectAltName => subjectAltName == null )
                        ? null
                        : parsedSubjectAltNames;
            }
            catch ( JsonException )
            {
                // Only JsonException is caught here, so malformed JSON returns null while other
                // exceptions propagate.
                return null;
            }
        }

        /// <summary>
        /// Gets the placeholder names used by the attestation source SID template.
        /// </summary>
        /// <param name="attestationSource">The attestation source.</param>
        /// <returns>The source-specific placeholder names.</returns>
        public static IReadOnlyList<string> GetPlaceholderNames( string attestationSource )
        {
            // For Entra, this method and GetPerDevicePlaceholderNames return the same list; only
            // Kerberos has a separate per-device list.
            return "entra".Equals( attestationSource )
                ? ELDETRAConstants.EntraDeviceEnrollmentPlaceholders
                : ELDETRAConstants.KerberosDeviceEnrollmentPlaceholders;
        }

        /// <summary>
        /// Gets the per-device SID placeholder names used by the attestation source.
        /// </summary>
        /// <param name="attestationSource">The attestation source.</param>
        /// <returns>The per-device placeholder names.</returns>
        public static IReadOnlyList<string> GetPerDevicePlaceholderNames( string attestationSource )
        {
            return "entra".Equals( attestationSource )
                ? ELDETRAConstants.EntraDeviceEnrollmentPlaceholders
                : ELDETRAConstants.KerberosPerDevicePlaceholders;
        }

        /// <summary>
        /// Builds placeholder values from a processed Kerberos attested device.
        /// </summary>
        /// <param name="attestedMachine">The attested device identity.</param>
        /// <returns>The placeholder values for Kerberos attestation.</returns>
        public static Dictionary<string, string> GetKerberosPlaceholderValues( AttestedDeviceIdentityModel attestedMachine )
        {
            ArgumentNullException.ThrowIfNull( attestedMachine );

            // Lookups by key ignore case. The realm is uppercased, and a null realm becomes an
            // empty string.
            return new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase )
            {
                ["DeviceName"] = attestedMachine.MachineName,
                ["DNSName"] = attestedMachine.MachineDNSName,
                ["Realm"] = ( attestedMachine.KerberosRealm ?? string.Empty ).ToUpperInvariant(),
                ["DeviceSID"] = attestedMachine.MachineSID
            };
        }

        /// <summary>
        /// Builds placeholder values from a processed Entra attested device.
        /// </summary>
        /// <param name="deviceID">The Entra device id.</param>
        /// <returns>The placeholder values for Entra attestation.</returns>
        public static Dictionary<string, string> GetEntraPlaceholderValues( string deviceID )
        {
            ArgumentNullException.ThrowIfNull( deviceID );

            // Only the DeviceID placeholder is provided for Entra, and lookups by key ignore case.
            return new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase )
            {
                ["DeviceID"] = deviceID
            };
        }

        /// <summary>
        /// Resolves the final editable SAN definitions by substituting the placeholder values.
        /// </summary>
        /// <param name="subjectAltNamesFormat">The resolved SAN format.</param>
        /// <param name="placeholderValues">The placeholder values to substitute.</param>
        /// <returns>The final editable SAN definitions.</returns>
        public static List<SubjectAlternateNameModel> ResolveSubjectAltNames(
            IReadOnlyList<SubjectAlternateNameModel> subjectAltNamesFormat,
            IReadOnlyDictionary<string, string> placeholderValues
        )
        {
            ArgumentNullException.ThrowIfNull( subjectAltNamesFormat );
            ArgumentNullException.ThrowIfNull( placeholderValues );

            // Each definition maps one-to-one in the same order. The type is copied unchanged, and
            // a null value is resolved as an empty string.
            return subjectAltNamesFormat
                .Select( subjectAltNameFormat =>
                    new SubjectAlternateNameModel(
                        subjectAltNameFormat.SanType,
                        CertificatePlaceholderService.Resolve(
                            subjectAltNameFormat.SanValue ?? string.Empty,
                            placeholderValues
                        )
                    )
                )
                .ToList();
        }

        /// <summary>
        /// Normalizes a stored SAN type to the supported canonical editable type when the value is supported.
        /// Comparison is case-insensitive so imported or hand-edited legacy values canonicalize to the supported casing.
        /// </summary>
        /// <param name="sanType">The stored SAN type.</param>
        /// <returns>The supported SAN type, or null when unsupported.</returns>
        public static string? ReadEditableSubjectAltNameType( string? sanType )
        {
            // Returns the canonical entry from EditableSubjectAltNameTypes, so 'uri' gives 'URI'.
            // A null or unlisted type such as 'Email' gives null.
            return EditableSubjectAltNameTypes.FirstOrDefault( editableSanType => editableSanType.Equals( sanType, StringComparison.OrdinalIgnoreCase ) );
        }

        /// <summary>
        /// Gets the platform-controlled SID placeholder name used by the attestation source.
        /// </summary>
        /// <param name="attestationSource">The attestation source.</param>
        /// <returns>The controlled device SID placeholder name.</returns>
        public static string GetDeviceIdentifierPlaceholderName( string attestationSource )
        {
            return "entra".Equals( attestationSource )
                ? "DeviceID"
                : "DeviceSID";
        }

        /// <summary>
        /// Gets SAN URI values that must always be reinserted by the device enrollment authority.
        /// </summary>
        /// <param name="attestationSource">The attestation source.</param>
        /// <param name="deviceIdentifier">The attested device identifier.</param>
        /// <returns>The mandatory SAN URI values.</returns>
        public static List<string> GetLockedSubjectAltNameURIs( string attestationSource, string deviceIdentifier )
        {
            ArgumentNullException.ThrowIfNull( deviceIdentifier );

            // Exactly one URI is returned, built from the device identifier. Entra uses the device
            // id URI helper, and every other source uses the SID URI helper.
            return "entra".Equals( attestationSource )
                ? [ELDETRAConstants.GetEntraDeviceIDURI( deviceIdentifier )]
                : [ELDETRAConstants.GetDeviceEnrollmentSIDURI( deviceIdentifier )];
        }

        /// <summary>
        /// Parses a resolved subject name using BouncyCastle's X509Name parser.
        /// </summary>
        /// <param name="resolvedSubjectName">The resolved subject name.</param>
        /// <returns>The parsed subject name or the parse failure.</returns>
        public static DeviceEnrollmentParsedSubjectNameModel ParseSubjectName( string resolvedSubjectName )
        {
            ArgumentNullException.ThrowIfNull( resolvedSubjectName );

            try
            {
                // Any exception from parsing is caught below and returned in the model instead of
                // thrown, so callers check which of the two fields is set.
                var subjectName = X509NameService.Create( resolvedSubjectName );

                return new DeviceEnrollmentParsedSubjectNameModel( subjectName, null );
            }
            catch ( Exception ex )
            {
                return new DeviceEnrollmentParsedSubjectNameModel( null, ex );
            }
        }

        /// <summary>
        /// Maps document order writing to the ASN.1 RDN storage order so BouncyCastle preserves the configured write order.
        /// DNs are written most-significant RDN first, while ASN.1 Name RDNSequence and ToString() start with the last RDN.
        /// </summary>
        /// <param name="resolvedSubjectName">The resolved subject name.</param>
        /// <returns>The parsed subject name in document order or the parse failure.</returns>
        public static DeviceEnrollmentParsedSubjectNameModel ParseSubjectNameAsSigned( string resolvedSubjectName )
        {
            ArgumentNullException.ThrowIfNull( resolvedSubjectName );

            try
            {
                // The name string is first passed through
                // AddCommonNamePrefixOrReverseRelativeNames, then re-read from its ASN.1 encoding.
                // The returned X509Name therefore reflects the RDN sequence as encoded, not the
                // parser's view of the string.
                var subjectName = X509Name.GetInstance(
                    X509NameService.Create( X509NameService.AddCommonNamePrefixOrReverseRelativeNames( resolvedSubjectName ) )
                    .ToAsn1Object()
                );

                return new DeviceEnrollmentParsedSubjectNameModel( subjectName, null );
            }
            catch ( Exception ex )
            {
                return new DeviceEnrollmentParsedSubjectNameModel( null, ex );
            }
        }

        /// <summary>
        /// Checks whether an issued subject DN was signed in the same attribute order and value strings that the device wrote.
        /// </summary>
        /// <param name="resolvedSubjectName">The resolved subject name sent by the device.</param>
        /// <param name="writtenSubjectName">The device-order written subject name model.</param>
        /// <param name="signedSubjectName">The parsed issued subject name.</param>
        /// <returns>True when attribute order and value strings match; otherwise false.</returns>
        public static bool IsSubjectNameSignedAsWritten(
            string resolvedSubjectName,
            X509Name writtenSubjectName,
            X509Name? signedSubjectName
        )
        {
            ArgumentNullException.ThrowIfNull( resolvedSubjectName );
            ArgumentNullException.ThrowIfNull( writtenSubjectName );

            // A '+' anywhere in the resolved text, as used for multi-valued RDNs, makes the check
            // fail at once, as does a missing issued name.
            if ( resolvedSubjectName.Contains( '+' ) || signedSubjectName == null )
            {
                return false;
            }

            return IsSubjectNameIssuedAsWritten( writtenSubjectName, signedSubjectName );
        }

        /// <summary>
        /// Checks whether an issued subject DN preserves the attribute order and value strings written by the caller.
        /// </summary>
        /// <param name="writtenSubjectName">The caller-order written subject name model.</param>
        /// <param name="issuedSubjectName">The issued subject DN to validate.</param>
        /// <returns>True when attribute order and value strings match; otherwise false.</returns>
        public static bool IsSubjectNameIssuedAsWritten(
            X509Name writtenSubjectName,
            X509Name issuedSubjectName
        )
        {
            ArgumentNullException.ThrowIfNull( writtenSubjectName );
            ArgumentNullException.ThrowIfNull( issuedSubjectName );

            // The written name's OIDs and values are reversed before they are compared with the
            // issued name in its own order. For example, written OIDs of CN then O must appear in
            // the issued name as O then CN, with each value string equal by ordinal comparison. A
            // different count, order or spelling returns false.
            var writtenAttributes = writtenSubjectName.GetOidList().Select( attributeType => attributeType.Id ).Reverse().ToList();
            var writtenValues = writtenSubjectName.GetValueList().Reverse().ToList();
            var issuedAttributes = issuedSubjectName.GetOidList().Select( attributeType => attributeType.Id ).ToList();
            var issuedValues = issuedSubjectName.GetValueList().ToList();

            return writtenAttributes.SequenceEqual( issuedAttributes, StringComparer.Ordinal ) &&
                writtenValues.SequenceEqual( issuedValues, StringComparer.Ordinal );
        }

        /// <summary>
        /// Determines whether stored SAN JSON still matches the platform default for the current attestation source.
        /// </summary>
        /// <param name="attestationSource">The attestation source.</param>
        /// <param name="subjectAltNames">The stored SAN definitions.</param>
        /// <returns>True when the stored SAN definitions match the platform default.</returns>
        public static bool IsDefaultSubjectAltNamesFormat(
            string attestationSource,
            IReadOnlyList<SubjectAlternateNameModel> subjectAltNames
        )
        {
            ArgumentNullException.ThrowIfNull( subjectAltNames );

            var defaultSubjectAltNamesFormat = GetDefaultSubjectAltNamesFormat( attestationSource );

            // The counts must match first, which also keeps the index access in range. Each
            // position then compares the type case-insensitively and the value exactly. For Entra
            // the default is empty, so only an empty list counts as default.
            return defaultSubjectAltNamesFormat.Count == subjectAltNames.Count &&
                Enumerable.Range( 0, subjectAltNames.Count ).All( index =>
                    string.Equals(
                        defaultSubjectAltNamesFormat[index].SanType,
                        subjectAltNames[index].SanType,
                        StringComparison.OrdinalIgnoreCase
                    ) &&
                    string.Equals(
                        defaultSubjectAltNamesFormat[index].SanValue,
                        subjectAltNames[index].SanValue,
                        StringComparison.Ordinal
                    )
                );
        }

        #endregion // Methods
    }
}
