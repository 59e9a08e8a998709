/*
 * Gathers, as static members, the settings for signing in and for storing the token cache: the
 * authority, client id, redirect URIs and scope sets, then the cache file and folder names, the
 * keychain entry names and the Linux keyring entry. Everything is either a compile-time constant
 * or a static readonly field. Nothing is computed or read at runtime.
 */
using SSHManWeb.Shared.Models;

namespace LocalClientSharedServices.Models
{
    /// <summary>
    /// Configuration class for storing token cache
    /// The individual settings are defined here as easy to access constants
    /// </summary>
    public static class AuthCacheConfig
    {
        public const string Authority = "https://login.microsoftonline.com/common";
        public const string ClientId = "$CLIENT_ID$";
        /// <summary>
        /// Loopback redirect with a fixed port, so the sign-in response can only be received while
        /// that port is free locally.
        /// </summary>
        public const string RedirectURI = "http://localhost:6969";
        /// <summary>
        /// Two mobile redirect forms are kept apart, because the Android form carries an extra path
        /// segment after the package name.
        /// </summary>
        public const string CyretroConnectMobileRedirectURI = "msauth.com.cyretro.connect://auth";
        public const string CyretroConnectAndroidRedirectURI = "msauth://com.cyretro.connect/$ANDROID_SIGNATURE_HASH$";
        /// <summary>
        /// offline_access is the standard OpenID Connect scope that asks for a refresh token
        /// alongside the access token. The other three scope sets below each hold one scope and do
        /// not ask for it.
        /// </summary>
        public static readonly string[] AppScopes = { "$API_APP_SCOPE$", "offline_access" };
        public static readonly string[] EZRadiusAppScopes = { "$EZRADIUS_SERVER_APP_SCOPE$" };
        public static readonly string[] CyretroAppScopes = { "$CYRETRO_APP_SCOPE$" };
        public static readonly string[] GraphScopes = { "$GRAPH_SCOPE$" };

        /// <summary>
        /// Cache filename
        /// </summary>
        public const string CacheFileName = "ezcms_msal_cache.dat";

        /// <summary>
        /// Cache folder name
        /// </summary>
        public const string CacheFolderName = "ezcms";

        /// <summary>
        /// CacheDir is a separate name from CacheFolderName, so changing one leaves the other
        /// unchanged.
        /// </summary>
        public const string CacheDir = "ezcms_msal_cache";

        /// <summary>
        /// keychain parameters
        /// </summary>
        public const string KeyChainServiceName = "msal_service";

        /// <summary>
        /// The service and account names together identify one keychain entry, so both must match
        /// to find a stored cache.
        /// </summary>
        public const string KeyChainAccountName = "msal_account";

        /// <summary>
        /// Linux keyring parameters. 
        /// </summary>
        public const string LinuxKeyRingSchema = "io.ezcms.tokencache";

        /// <summary>
        /// Collection, label and both attribute pairs below describe a single keyring secret. The
        /// attribute pairs are key/value strings attached to it.
        /// </summary>
        public const string LinuxKeyRingCollection = "default";
        public const string LinuxKeyRingLabel = "MSAL token cache for EZCMS apps.";
        /// <summary>
        /// KeyValuePair is an immutable struct, so with readonly these attribute pairs cannot
        /// change after type initialization.
        /// </summary>
        public static readonly KeyValuePair<string, string> LinuxKeyRingAttr1 = new KeyValuePair<string, string>("Version", "1");
        public static readonly KeyValuePair<string, string> LinuxKeyRingAttr2 = new KeyValuePair<string, string>("ProductGroup", "MyApps");
    }
}
