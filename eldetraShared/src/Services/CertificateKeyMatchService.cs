/*
 * Decides whether an issued certificate carries the same public key as a PKCS#10 request by
 * turning both keys into DER-encoded SubjectPublicKeyInfo bytes and comparing those bytes.
 * IsCertificateIssuedForCSR drives the path. TryReadSingleCertificate turns the certificate text
 * into one ASN.1 certificate structure, the CSR text is converted to DER and parsed, each side's
 * key is extracted, and HaveSamePublicKey compares the re-encoded forms. Every parse failure
 * becomes false rather than an exception, except PlatformNotSupportedException, which propagates.
 * The class holds no state.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using SSHManWeb.Shared.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace eldetra.Shared.Services
{
    /// <summary>
    /// Provides methods for comparing cryptographic keys between certificates and PKCS#10 certificate requests.
    /// </summary>
    public static class CertificateKeyMatchService
    {
        #region Methods

        #region ExportKey

        /// <summary>
        /// Gets the canonical SubjectPublicKeyInfo DER encoding for the supplied public key.
        /// </summary>
        /// <param name="publicKey">The public key returned by BouncyCastle.</param>
        /// <returns>The canonical SubjectPublicKeyInfo DER encoding.</returns>
        public static byte[] GetCanonicalSubjectPublicKeyInfo(AsymmetricKeyParameter publicKey)
        {
            ArgumentNullException.ThrowIfNull( publicKey );

            // The SubjectPublicKeyInfo is rebuilt from the parsed key rather than taken from
            // stored bytes. This gives certificate and CSR keys one DER form, so a byte comparison
            // tests algorithm, parameters and key value together.
            return SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo( publicKey ).GetDerEncoded();
        }

        /// <summary>
        /// Determines whether two public keys use the same canonical SubjectPublicKeyInfo DER encoding.
        /// </summary>
        /// <param name="firstPublicKey">The first public key.</param>
        /// <param name="secondPublicKey">The second public key.</param>
        /// <returns>True when both keys use the same algorithm and public key value.</returns>
        public static bool HaveSamePublicKey(
            AsymmetricKeyParameter firstPublicKey,
            AsymmetricKeyParameter secondPublicKey
        )
        {
            ArgumentNullException.ThrowIfNull( firstPublicKey );
            ArgumentNullException.ThrowIfNull( secondPublicKey );

            // FixedTimeEquals takes time that depends only on the length, not on where the bytes
            // first differ. Arrays of different length, such as an RSA key against an EC key,
            // simply return false.
            return CryptographicOperations.FixedTimeEquals(
                GetCanonicalSubjectPublicKeyInfo( firstPublicKey ),
                GetCanonicalSubjectPublicKeyInfo( secondPublicKey )
            );
        }

        /// <summary>
        /// Tries to read a single certificate and return its underlying ASN.1 certificate structure.
        /// </summary>
        /// <param name="certificate">The certificate PEM or DER encoded Base64 data.</param>
        /// <param name="readCertificate">When returned, contains the ASN.1 certificate structure when the input contains exactly one certificate.</param>
        /// <returns>True when the input contains exactly one readable certificate.</returns>
        public static bool TryReadSingleCertificate(
            string certificate,
            [NotNullWhen( true )] out X509CertificateStructure? readCertificate
        )
        {
            // Set before any check so that every false return leaves the out value null.
            readCertificate = null;

            var certificatePEM = CertificateStringService.RelabelPemBlocksAsCertificates( certificate );
            // Input holding more than one PEM block, such as a certificate followed by its chain,
            // is rejected instead of reading only the first certificate.
            if ( CertificateStringService.SplitPemToBase64BlocksOfAnyLabel( certificatePEM ).Count > 1 )
            {
                return false;
            }

            var certificateDER = CertificateStringService.PemToDer( certificatePEM );
            // A null or empty DER result means the text could not be decoded, so parsing is
            // skipped.
            if ( certificateDER == null || certificateDER.Length == 0 )
            {
                return false;
            }

            try
            {
                readCertificate = X509CertificateStructure.GetInstance( Asn1Object.FromByteArray( certificateDER ) );

                return readCertificate != null;
            }
            catch ( Exception ex ) when ( ex is not PlatformNotSupportedException )
            {
                readCertificate = null;
                return false;
            }
        }

        /// <summary>
        /// Determines whether a certificate has the same public key as a certificate signing request.
        /// </summary>
        /// <param name="certificate">The certificate PEM or DER encoded Base64 data.</param>
        /// <param name="csr">The PKCS#10 certificate signing request PEM or DER encoded Base64 data.</param>
        /// <returns>True when the certificate was issued for the CSR public key.</returns>
        public static bool IsCertificateIssuedForCSR(string certificate, string csr)
        {
            // Blank CSR text is refused before any certificate parsing work is done.
            if ( string.IsNullOrWhiteSpace( csr ) )
            {
                return false;
            }

            if ( !TryReadSingleCertificate( certificate, out var readCertificate ) )
            {
                return false;
            }

            var csrDER = CertificateStringService.CsrPemToDer( csr );
            if ( csrDER == null || csrDER.Length == 0 )
            {
                return false;
            }

            try
            {
                // The certificate's key comes from its SubjectPublicKeyInfo and the CSR's key from
                // the request's embedded public key. Both become AsymmetricKeyParameter, so
                // HaveSamePublicKey can re-encode them the same way.
                var certificatePublicKey = PublicKeyFactory.CreateKey( readCertificate.SubjectPublicKeyInfo );
                var csrPublicKey = new Pkcs10CertificationRequest( csrDER ).GetPublicKey();

                return HaveSamePublicKey( certificatePublicKey, csrPublicKey );
            }
            catch ( Exception ex ) when ( ex is not PlatformNotSupportedException )
            {
                return false;
            }
        }
        #endregion // ExportKey

        #endregion // Methods

    }

}
