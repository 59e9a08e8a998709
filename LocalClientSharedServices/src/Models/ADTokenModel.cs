/*
 * Maps the JSON claim names of an identity token payload onto properties through System.Text.Json.
 * Every string claim starts as an empty string and amr starts as an empty array, so a claim
 * missing from the JSON leaves a non-null default. A claim that is present with an explicit JSON
 * null still overwrites that default with null.
 */
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace LocalClientSharedServices.Models
{
    public class ADTokenModel
    {
        /// <summary>
        /// iat, nbf and exp are Int32, so a JSON number outside the Int32 range makes
        /// deserialization throw instead of truncating.
        /// </summary>
        [JsonPropertyName("iat")]
        public int iat { get; set; }

        [JsonPropertyName("nbf")]
        public int nbf { get; set; }

        [JsonPropertyName("exp")]
        public int exp { get; set; }

        [JsonPropertyName("aud")]
        public string aud { get; set; } = string.Empty;

        [JsonPropertyName("iss")]
        public string iss { get; set; } = string.Empty;

        [JsonPropertyName("acr")]
        public string acr { get; set; } = string.Empty;

        [JsonPropertyName("aio")]
        public string aio { get; set; } = string.Empty;

        /// <summary>
        /// amr is the only multi-valued claim here, so it binds to a JSON array and not to a
        /// string.
        /// </summary>
        [JsonPropertyName("amr")]
        public string[] amr { get; set; } = Array.Empty<string>();

        [JsonPropertyName("appid")]
        public string appid { get; set; } = string.Empty;

        [JsonPropertyName("appidacr")]
        public string appidacr { get; set; } = string.Empty;

        [JsonPropertyName("family_name")]
        public string family_name { get; set; } = string.Empty;

        [JsonPropertyName("given_name")]
        public string given_name { get; set; } = string.Empty;

        [JsonPropertyName("ipaddr")]
        public string ipaddr { get; set; } = string.Empty;

        [JsonPropertyName("name")]
        public string name { get; set; } = string.Empty;

        [JsonPropertyName("unique_name")]
        public string unique_name { get; set; } = string.Empty;
    }
}
