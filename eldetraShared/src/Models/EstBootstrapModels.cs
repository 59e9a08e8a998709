using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>
/// Decides which bootstrap certificates may start secret-based EST enrollment.
/// </summary>
public enum EstBootstrapMode
{
    /// <summary>
    /// Any certificate signed by the associated device issuer can be used to proceed with secret based enrollment.
    /// </summary>
    AnyTenantCertificate,

    /// <summary>
    /// Only certificate thumbprints on the allow list can be user to proceed with secret based enrollment.
    /// </summary>
    AllowList
}

/// <summary>
/// Kind of source used for EST bootstrap trust.
/// </summary>
public enum EstBootstrapTrustType
{
    /// <summary>
    /// A certificate pfx
    /// </summary>
    Certificate,

    /// <summary>
    /// A db-issued CA (ca-... ID) whose ca-cert chain is materialized client-side.
    /// </summary>
    IssuingCA,

    /// <summary>
    /// An external custom CA registered against the tenant (ext-... ID).
    /// </summary>
    ExternalCA,

    /// <summary>
    /// An inline PEM or pfx certificate
    /// </summary>
    ExternalCertificate
}
