/*
 * Holds the subject fields for a CA issuer, serialized under fixed JSON names and checked with
 * DataAnnotations attributes. The attributes take effect only when something runs DataAnnotations
 * validation on the object; setting a property does not check it. CountryCode and SubjectAltNames
 * have no validation attributes here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CAIssuerInformationModel
    {
        /// <summary>
        /// The pattern accepts ASCII letters, digits, any whitespace (including tabs and newlines),
        /// periods and hyphens. Because of `*` it also matches an empty string, so the default
        /// empty Organization passes.
        /// </summary>
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "Organization can only contain letters, digits, spaces, periods, and hyphens")]
        [StringLength(64, ErrorMessage = "Organization name is too long (64 character limit)")]
        [JsonPropertyName("Organization")]
        public string Organization { get; set; } = string.Empty;
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "Organization Unit (OU) can only contain letters, digits, spaces, periods, and hyphens")]
        [StringLength(64, ErrorMessage = "Organization Unit (OU) name is too long (64 character limit)")]
        [JsonPropertyName("OrganizationUnit")]
        public string OrganizationUnit { get; set; } = string.Empty;
        /// <summary>
        /// State and Locality allow 128 characters, while Organization and OrganizationUnit allow
        /// only 64.
        /// </summary>
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "State can only contain letters, digits, spaces, periods, and hyphens")]
        [JsonPropertyName("State")]
        [StringLength(128, ErrorMessage = "State must be 128 characters or fewer")]
        public string State { get; set; } = string.Empty;
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "Locality can only contain letters, digits, spaces, periods, and hyphens")]
        [JsonPropertyName("Locality")]
        [StringLength(128, ErrorMessage = "Locality must be 128 characters or fewer")]
        public string Locality { get; set; } = string.Empty;
        /// <summary>
        /// Required rejects an empty or whitespace-only value, and MinimumLength rejects a single
        /// character. For example, "A" fails the length check, while "AB" passes.
        /// </summary>
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "Common Name (CN) can only contain letters, digits, spaces, periods, and hyphens")]
        [StringLength(64,MinimumLength = 2, ErrorMessage = "Common Name (CN) is invalid please enter a string with length between 2-64 characters with no special characters")]
        [Required (ErrorMessage = "Common Name (CN) is required")]
        [JsonPropertyName("CommonName")]
        public string CommonName { get; set; } = string.Empty;
        /// <summary>
        /// No attributes here, so any string, including an empty one, is accepted.
        /// </summary>
        [JsonPropertyName("CountryCode")]
        public string CountryCode { get; set; } = string.Empty;
        [JsonPropertyName("SubjectAltNames")]
        public List<SubjectAltValue> SubjectAltNames { get; set; } = new List<SubjectAltValue>();
    }

}
