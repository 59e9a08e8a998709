/*
 * Enumerates ACME device attestation types; only one is defined.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    public enum ACMEDeviceAttestationType
    {
        Apple
    }
}
