/*
 * Carries an OAuth token response that serializes to JSON under snake_case names, or is built from
 * an MSAL AuthenticationResult. Reading TokenModel decodes the access token's middle (payload)
 * segment into an ADTokenModel, and Username and Email are worked out from it on every read.
 * TenantId and ObjectId are set only by the MSAL constructor and are left out of JSON, so an
 * instance read back from JSON has them null.
 */
using Microsoft.Identity.Client;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LocalClientSharedServices.Models
{
    public class TokenResponse
    {
        [JsonPropertyName("token_type")]
        public string Token_type { get; set; } = string.Empty;
        [JsonPropertyName("scope")]
        public string Scope { get; set; } = string.Empty;
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; } = string.Empty;
        [JsonPropertyName("refresh_token")]
        public string refresh_token { get; set; } = string.Empty;
        [JsonPropertyName("expires_at")]
        public DateTime expires_at { get; set; } = DateTime.UtcNow;

        public TokenResponse() { }

        /// <summary>
        /// Copies only the expiry, the access token and the home account ids, so token type, scope
        /// and refresh token stay empty and the expires_in fields stay zero.
        /// </summary>
        public TokenResponse(AuthenticationResult authentication) {
            expires_at = authentication.ExpiresOn.UtcDateTime;
            AccessToken = authentication.AccessToken;
            ObjectId = authentication.Account.HomeAccountId.ObjectId;
            TenantId = authentication.Account.HomeAccountId.TenantId;
        }

        [JsonIgnore()]
        public string TenantId { get; set; }
        [JsonIgnore()]
        public string ObjectId { get; set; }

        [JsonIgnore]
        public ADTokenModel TokenModel {
            get {
                // An access token with no dot makes tokenParts[1] throw.
                var tokenParts = AccessToken.Split(".");
                // Turns base64url into standard base64, which Convert.FromBase64String needs.
                string paddedToken = tokenParts[1].Replace('-', '+').Replace('_', '/');
                // Restores the stripped padding: a 22-character segment gives 22 % 4 = 2, so two
                // '=' are added to reach 24.
                var padding = paddedToken.Length % 4;
                if (padding != 0) {
                    paddedToken += new string('=', 4 - padding);
                }

                var tokenModel = JsonSerializer.Deserialize<ADTokenModel>(Encoding.UTF8.GetString(Convert.FromBase64String(paddedToken)));

                return tokenModel ?? throw new Exception("Failed to parse token model");
            }
        }

        [JsonIgnore]
        public string Username {
            get {
                // Each TokenModel access decodes the token again. Prefers name, then "given
                // family" when both parts are present, else null.
                if (!string.IsNullOrWhiteSpace(TokenModel.name)) {
                    return TokenModel.name;
                } else if (!string.IsNullOrWhiteSpace(TokenModel.given_name) && !string.IsNullOrWhiteSpace(TokenModel.family_name)) {
                    return TokenModel.given_name + " " + TokenModel.family_name;
                }

                return null;
            }
        }
        [JsonIgnore]
        public string Email {
            get {
                // Returns unique_name only when it passes the data-annotation email check.
                if (!string.IsNullOrWhiteSpace(TokenModel.unique_name) && new EmailAddressAttribute().IsValid(TokenModel.unique_name)) {
                    return TokenModel.unique_name;
                }

                return null;
            }
        }
        [JsonPropertyName("expires_in")]
        public int expires_in { get; set; }
        [JsonPropertyName("ext_expires_in")]
        public int ext_expires_in { get; set; }
    }
}
