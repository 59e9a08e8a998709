/*
 * Pairs a key lookup outcome with the reported platform string. HsmPlatformInventoryEntry uses the
 * same outcome enum and reads its platform only when the outcome is Found.
 */
namespace eldetra.Shared.Models
{
    public enum KeyVaultKeyLookupOutcome
    {
        Found,
        NotFound,
        AccessDenied,
        Failed
    }

    public class KeyVaultKeyPlatformLookup
    {
        public KeyVaultKeyPlatformLookup(KeyVaultKeyLookupOutcome outcome, string hsmPlatform)
        {
            Outcome = outcome;
            HsmPlatform = hsmPlatform;
        }

        public KeyVaultKeyLookupOutcome Outcome { get; }

        public string HsmPlatform { get; }
    }
}
