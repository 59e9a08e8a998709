/*
 * Computes the body hash that the rotator's Authorization token carries in its bodyHash claim. The
 * claim name and the maximum token lifetime are kept here so the client and the server share one
 * definition.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace eldetra.Shared.Services
{
    /// <summary>
    /// Shares the Device Enrollment authority key rotator request transport between the CLI client and the server.
    /// The rotator has no durable identity, so its token intentionally covers only the full HTTP request, method, path, query, and body.
    /// </summary>
    public static class DeviceEnrollmentRotatorTokenFormatService
    {
        /// <summary>
        /// The JWT claim that binds an Authorization token to its exact HTTP request body.
        /// </summary>
        public const string BodyHashClaim = "bodyHash";

        /// <summary>
        /// The maximum lifetime for short-lived Device Enrollment PoP tokens.
        /// The same cap is applied to the rotator's limited one-time Entra PoP token path by both sides of the transport.
        /// </summary>
        public static readonly TimeSpan MaxTokenLifetime = TimeSpan.FromMinutes( 5 );

        /// <summary>
        /// Computes the SHA256 body hash bound by an Authorization token.
        /// The server computes this from the received bytes and compares it with the token claim before accepting the request.
        /// </summary>
        /// <param name="requestBody">The exact UTF-8 request body transmitted after JWT encryption.</param>
        /// <returns>The uppercase hex encoded SHA256 hash of the request body.</returns>
        public static string GetBodyHash( string requestBody )
        {
            ArgumentNullException.ThrowIfNull( requestBody );

            // The string is UTF-8 encoded before hashing, so both sides must hash identical text.
            // One changed character, line ending or space gives a different 64-character uppercase
            // hex value. An empty body is hashed normally.
            return Convert.ToHexString( SHA256.HashData( Encoding.UTF8.GetBytes( requestBody ) ) );
        }
    }
}
