/*
 * Bundles the current user's role flags and two feature switches so a client can show or hide
 * functions. The empty constructor leaves all five flags false.
 */
using System.Text.Json.Serialization;

namespace EZRadiusCentral.Shared.Models
{
   
    public class AdminStatusModel
    {
        public AdminStatusModel() { }
        /// <summary>
        /// The parameter is spelled radSecWithEZCAEnabled, but the property and its JSON name use
        /// RadSecWithEzcaEnabled. A JSON body therefore has to use that second spelling.
        /// </summary>
        public AdminStatusModel(bool isAdmin, bool isNetworkAdministrator, bool isLogReader, bool selfServicePassword, bool radSecWithEZCAEnabled)
        {
            IsAdmin = isAdmin;
            IsNetworkAdministrator = isNetworkAdministrator;
            IsLogReader = isLogReader;
            SelfServicePassword = selfServicePassword;
            RadSecWithEzcaEnabled = radSecWithEZCAEnabled;
        }

        [JsonPropertyName("IsAdmin")]
        public bool IsAdmin { get; set; }

        [JsonPropertyName("IsNetworkAdministrator")]
        public bool IsNetworkAdministrator { get; set; }

        [JsonPropertyName("IsLogReader")]
        public bool IsLogReader { get; set; }

        [JsonPropertyName("SelfServicePassword")]
        public bool SelfServicePassword { get; set; }

        [JsonPropertyName("RadSecWithEzcaEnabled")]
        public bool RadSecWithEzcaEnabled { get; set; }
    }
}
