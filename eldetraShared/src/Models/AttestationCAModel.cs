/*
 * Serializable description of an attestation CA, built either from individual values or from a
 * stored DBCAAttestationCAModel plus a root flag supplied by the caller.
 */
using System;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// The empty primary constructor lets System.Text.Json create instances. Thumbprint and
    /// DisplayName start as empty strings rather than null.
    /// </summary>
    public class AttestationCAModel()
    {
        #region Properties
        /// <summary>
        /// The explicit names match the property names, so the JSON keys stay the same under any
        /// naming policy in the serializer options.
        /// </summary>
        [JsonPropertyName( "Thumbprint" )]
        public string Thumbprint { get; set; } = string.Empty;

        [JsonPropertyName( "DisplayName" )]
        public string DisplayName { get; set; } = string.Empty;

        [JsonPropertyName( "CertificatePEM" )]
        public string? CertificatePEM { get; set; }

        [JsonPropertyName( "CheckCRL" )]
        public bool CheckCRL { get; set; }

        [JsonPropertyName( "IsRoot" )]
        public bool IsRoot { get; set; }

        [JsonPropertyName( "ExpiryDate" )]
        public DateTimeOffset? ExpiryDate { get; set; }
        #endregion // Properties

        #region Methods
        public AttestationCAModel( string thumbprint, string displayName, string? certificatePEM, bool checkCRL, bool isRoot, DateTimeOffset? expiryDate ) : this()
        {
            Thumbprint = thumbprint;
            DisplayName = displayName;
            CertificatePEM = certificatePEM;
            CheckCRL = checkCRL;
            IsRoot = isRoot;
            ExpiryDate = expiryDate;
        }

        /// <summary>
        /// CertificatePEM is not copied from the stored model and stays null. The root flag comes
        /// from the caller rather than from the stored record.
        /// </summary>
        public AttestationCAModel( DBCAAttestationCAModel attestationCA, bool isRoot ) : this()
        {
            Thumbprint = attestationCA.Thumbprint;
            DisplayName = attestationCA.DisplayName;
            CheckCRL = attestationCA.CheckCRL;
            IsRoot = isRoot;
            ExpiryDate = attestationCA.ExpiryDate;
        }
        #endregion // Methods
    }
}
