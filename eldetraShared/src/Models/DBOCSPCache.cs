/*
 * Caches an OCSP response string per tenant and certificate thumbprint.
 */
using System;

namespace eldetra.Shared.Models;

public class DBOCSPCache
{
    public DBOCSPCache() { }
    public DBOCSPCache(string tenantID, string thumbprint, string ocspResponse)
    {
        TenantID = tenantID;
        Thumbprint = thumbprint;
        OCSPResponse = ocspResponse;
    }

    public string TenantID { get; set; }
    public string Thumbprint { get; set; }
    public string OCSPResponse { get; set; }
    /// <summary>
    /// Each new instance expires one hour after it is built, for example built at 10:00 UTC and
    /// expiring at 11:00 UTC; no constructor changes this.
    /// </summary>
    public DateTimeOffset ExpiryDate { get; set; } = (DateTimeOffset.UtcNow).AddHours(1);
}
