/*
 * Carries a CA's identifier and friendly name, built either from a DBCAModel or from two plain
 * strings.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CAShortInformationModel
    {
        public CAShortInformationModel()
        {
        }

        /// <summary>
        /// dBCA must not be null; only its ID and friendly name are copied.
        /// </summary>
        public CAShortInformationModel(DBCAModel dBCA) 
        { CAID = dBCA.CAID;
            CAFriendlyName = dBCA.CAFriendlyName;
        }
        /// <summary>
        /// The friendly name comes first and the ID second, so swapping the two arguments compiles
        /// but stores each value in the wrong property.
        /// </summary>
        public CAShortInformationModel( string caFriendlyName, string caID) 
        { CAID = caID;
            CAFriendlyName = caFriendlyName;
        }
        [JsonPropertyName("CAID")]
        public string CAID { get; set; }
        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; }
    }
}
