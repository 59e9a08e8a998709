/*
 * Maps an external CA registered for authentication between its stored form and JSON. It carries
 * the CA certificate, its subject key identifier, its expiry and whether its CRL is checked.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class ExternalCAForAuthenticationModel
    {
        public ExternalCAForAuthenticationModel()
        {
        }

        public ExternalCAForAuthenticationModel(DBExternalCAForAuthenticationModel dbModel)
        {
            FriendlyName = dbModel.FriendlyName;
            CACertificate = dbModel.CACertificate;
            CheckCRL = dbModel.CheckCRL;
            SubjectKeyIdentifier = dbModel.SubjectKeyIdentifier;
            ExpiryDate = dbModel.ExpiryDate;
        }

        /// <summary>
        /// Serialized as "CAFriendlyName"; the validation attribute allows at most 50 characters.
        /// </summary>
        [JsonPropertyName("CAFriendlyName")]
        [StringLength(50, ErrorMessage = "Please enter a valid CA friendly name with less than 50 characters")]
        public string FriendlyName { get; set; } = null!;

        [JsonPropertyName("CACertificate")]
        public string CACertificate { get; set; } = string.Empty;

        [JsonPropertyName("CheckCRL")]
        public bool CheckCRL { get; set; } = true;

        [JsonPropertyName("SubjectKeyIdentifier")]
        public string SubjectKeyIdentifier { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to the UTC time of construction, and keeps that value after deserializing JSON
        /// that omits the field.
        /// </summary>
        [JsonPropertyName("ExpiryDate")]
        public DateTimeOffset ExpiryDate { get; set; } = DateTimeOffset.UtcNow;
    }
}
