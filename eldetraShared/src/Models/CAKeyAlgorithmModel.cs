/*
 * Defines an immutable pair of CA key type and hashing strings; System.Text.Json fills it through
 * the marked constructor, matching parameter names to properties case-insensitively.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models{
    public class CAKeyAlgorithmModel
    {
        [JsonConstructor]
        public CAKeyAlgorithmModel(string caKeyType, string caHashing){
            this.CAKeyType = caKeyType;
            this.CAHashing = caHashing;
        }

        [JsonPropertyName("CAKeyType")]
        public string CAKeyType{ get; }

        [JsonPropertyName("CAHashing")]
        public string CAHashing{ get; }
    }
}
