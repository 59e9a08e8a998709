/*
 * Holds the name, location and subject fields for a secondary CA location request, with
 * constructors that set progressively more of them. Validation attributes limit the name to 2 to
 * 64 characters and restrict the name, state and locality to letters, digits, whitespace, periods
 * and hyphens.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Used to create a new certificate through CPKI API.
    /// </summary>
    public class SecondaryCALocationsRequestModel
    {
        public SecondaryCALocationsRequestModel()
        {
        }

        /// <summary>
        /// Only the name is set here; CALocation keeps its default of eastus.
        /// </summary>
        public SecondaryCALocationsRequestModel(string name)
        {
            CAName = name;
        }

        public SecondaryCALocationsRequestModel(string name, string location, string countryCode)
        {
            CAName = name;
            CALocation = location;
            CountryCode = countryCode;
        }

        public SecondaryCALocationsRequestModel(string name, string location, string countryCode, string state, string locality)
        {
            CAName = name;
            CALocation = location;
            CountryCode = countryCode;
            State = state;
            Locality = locality;
        }

        /// <summary>
        /// Used as the location whenever a constructor does not pass one.
        /// </summary>
        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; } = "eastus";

        /// <summary>
        /// The pattern allows zero characters, so the length rule alone rejects a name shorter than
        /// 2, such as a single letter. In the pattern, \s matches any whitespace, tabs included.
        /// </summary>
        [JsonPropertyName("CAName")]
        [StringLength(64, ErrorMessage = "Common Name (CN) is invalid please enter a string with length between 2-64 characters with no special characters", MinimumLength = 2)]
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "Common Name (CN) can only contain letters, digits, spaces, periods, and hyphens")]
        public string CAName { get; set; } = string.Empty;

        [JsonPropertyName("CountryCode")]
        public string CountryCode { get; set; } = string.Empty;

        /// <summary>
        /// An empty value passes this pattern; for example, North-West 2 passes and A&amp;B fails.
        /// </summary>
        [JsonPropertyName("State")]
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "State can only contain letters, digits, spaces, periods, and hyphens")]
        public string State { get; set; } = string.Empty;

        [JsonPropertyName("Locality")]
        [RegularExpression(@"^[a-zA-Z0-9\s\.\-]*$", ErrorMessage = "Locality can only contain letters, digits, spaces, periods, and hyphens")]
        public string Locality { get; set; } = string.Empty;
    }
}
