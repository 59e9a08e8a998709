/*
 * Defines the exact bytes that both sides of a Forest key upload must produce.
 * GetWrapKeyThumbprint produces the thumbprint that GetUploadAdditionalData uses as its first
 * AES-GCM additional-data field. The bytes from SerializeKeyMaterial are the GCM plaintext and
 * also the input to GetMaterialHash. Changing any format here changes every value that depends on
 * it on both sides.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using eldetra.Shared.Models;

namespace eldetra.Shared.Services
{
    /// <summary>
    /// Provides the canonical byte formats shared by forest operations and the online Device Enrollment endpoint.
    /// The server transport API uses base64 strings, while these helpers define the exact byte inputs that can be bound by AES-GCM additional authenticated data.
    /// </summary>
    public static class DeviceEnrollmentForestKeyFormatService
    {
        /// <summary>
        /// The fixed length, in bytes, of every Forest content key.
        /// </summary>
        public const int ContentKeyLength = 32;

        /// <summary>
        /// The maximum accepted decrypted key material size, in bytes.
        /// The server must not receive unbounded base64 or JSON payloads from a rogue device.
        /// 16 KiB is intentionally well above the known P-521, SECP256K1, and minimum-RSA PKCS#8 PEM string lengths.
        /// </summary>
        public const int MaxKeyMaterialLength = 16 * 1024;

        /// <summary>
        /// The standard AES-GCM nonce length, in bytes.
        /// </summary>
        public const int GcmNonceLength = 12;

        /// <summary>
        /// The standard AES-GCM tag length, in bytes.
        /// </summary>
        public const int GcmTagLength = 16;

        /// <summary>
        /// Creates the authenticated data shared by all Forest device upload keys.
        /// The wrapping key thumbprint is uppercased, while the tenant id and normalized key realm are lowercased for deterministic AAD generation.
        /// </summary>
        /// <param name="wrapKeyThumbprint">The SHA256 thumbprint of the SPKI DER transport wrap key.</param>
        /// <param name="tenantID">The Azure tenant id of the joined device.</param>
        /// <param name="keyRealm">The Device Enrollment key realm.</param>
        /// <returns>UTF-8 encoded authenticated data shared by forest and the device.</returns>
        public static byte[] GetUploadAdditionalData( string wrapKeyThumbprint, string tenantID, string keyRealm )
        {
            // Each part must be non-blank. Null, empty or whitespace-only input throws instead of
            // producing a string with an empty field.
            ArgumentException.ThrowIfNullOrWhiteSpace( wrapKeyThumbprint );
            ArgumentException.ThrowIfNullOrWhiteSpace( tenantID );
            ArgumentException.ThrowIfNullOrWhiteSpace( keyRealm );

            // The fields are joined with '|' in a fixed order and UTF-8 encoded. For example,
            // thumbprint 'ab12' and tenant 'ABC' give 'AB12|abc|' followed by the realm as
            // NormalizeKeyRealm returns it. Any difference in casing, order or separator changes
            // the additional data, and GCM authentication then fails.
            return Encoding.UTF8.GetBytes(
                $"{wrapKeyThumbprint.ToUpperInvariant()}|{tenantID.ToLowerInvariant()}|{DBDeviceEnrollmentRealmKey.NormalizeKeyRealm( keyRealm )}"
            );
        }

        /// <summary>
        /// Computes the transport wrap key thumbprint exactly as forest computes it from the stored PowerShell CBOR byte string.
        /// The Device Enrollment transport key endpoint returns the same bytes as standard base64 in <see cref="WrapKeyPublicKeyModel.PublicKey"/>.
        /// </summary>
        /// <param name="wrapKeyPublicKey">The DER encoded SubjectPublicKeyInfo public key encoded with standard base64.</param>
        /// <returns>The uppercase hex encoded SHA256 hash of the decoded SubjectPublicKeyInfo DER bytes.</returns>
        public static string? GetWrapKeyThumbprint( string? wrapKeyPublicKey )
        {
            // Null or empty input returns null rather than a hash.
            if ( string.IsNullOrEmpty( wrapKeyPublicKey ) )
            {
                return null;
            }

            // Text that is not valid base64 makes Convert.FromBase64String throw FormatException,
            // which is not caught here.
            var transportPublicKeyDER = Convert.FromBase64String( wrapKeyPublicKey );

            // The hash covers the decoded DER bytes, not the base64 text. Convert.ToHexString
            // emits uppercase, giving 64 hex characters.
            return Convert.ToHexString( SHA256.HashData( transportPublicKeyDER ) );
        }

        /// <summary>
        /// Computes the canonical Forest key material hash from the final serialized material bytes.
        /// The canonical serialization is stored in the tenant key blob so rewrap paths preserve one byte-stable representation.
        /// </summary>
        /// <param name="keyMaterialBytes">Canonical serialized <see cref="DeviceEnrollmentKeyMaterialModel"/> bytes.</param>
        /// <returns>The uppercase hex encoded SHA256 hash.</returns>
        public static string GetMaterialHash( byte[] keyMaterialBytes )
        {
            ArgumentNullException.ThrowIfNull( keyMaterialBytes );

            // Hashes the bytes exactly as given, so callers must pass the same serialized bytes
            // that were encrypted or stored.
            return Convert.ToHexString( SHA256.HashData( keyMaterialBytes ) );
        }

        /// <summary>
        /// Serializes key material exactly as device upload and forest storage-key serialization share it.
        /// This is separate from certificate issuance JSON so forest can store a stable key material blob.
        /// </summary>
        /// <param name="keyMaterial">The public and private key material to serialize.</param>
        /// <returns>UTF-8 JSON bytes ready for the AES-GCM plaintext.</returns>
        public static byte[] SerializeKeyMaterial( DeviceEnrollmentKeyMaterialModel keyMaterial )
        {
            ArgumentNullException.ThrowIfNull( keyMaterial );

            // Uses default System.Text.Json options, so the output follows the model's property
            // order and JSON attributes. Both sides must use this method for the bytes and the
            // hash to agree.
            return JsonSerializer.SerializeToUtf8Bytes( keyMaterial );
        }

    }
}
