/*
 * Carries one reported client action under fixed JSON keys, with every value set through a single
 * constructor.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models
{
    /// <summary>
    /// An action a client app reports to the central service, with its outcome.
    /// </summary>
    public class CyretroConnectActionModel
    {
        /// <summary>
        /// With no parameterless constructor, System.Text.Json builds the object through this one,
        /// matching JSON keys to parameter names without regard to case, so a parameter renamed
        /// away from its property makes deserialization throw.
        /// </summary>
        public CyretroConnectActionModel(string deviceId, string action, bool success, string appVersion, string error, string profileId, int profileVersion, string certificatePem, bool acknowledged)
        {
            DeviceId = deviceId;
            Action = action;
            Success = success;
            AppVersion = appVersion;
            Error = error;
            ProfileId = profileId;
            ProfileVersion = profileVersion;
            CertificatePem = certificatePem;
            Acknowledged = acknowledged;
        }

        /// <summary>
        /// ValidateCyretroConnectActionModel rejects a null, empty or whitespace DeviceId, Action
        /// or AppVersion.
        /// </summary>
        [JsonPropertyName("DeviceId")]
        public string DeviceId { get; set; }

        [JsonPropertyName("Action")]
        public string Action { get; set; }

        [JsonPropertyName("Success")]
        public bool Success { get; set; }

        [JsonPropertyName("AppVersion")]
        public string AppVersion { get; set; }

        [JsonPropertyName("Error")]
        public string Error { get; set; }

        /// <summary>
        /// Validation lets null or empty through; any other text, even a single space, must parse
        /// as a GUID, so " " is rejected.
        /// </summary>
        [JsonPropertyName("ProfileId")]
        public string ProfileId { get; set; }

        [JsonPropertyName("ProfileVersion")]
        public int ProfileVersion { get; set; }

        [JsonPropertyName("CertificatePem")]
        public string CertificatePem { get; set; }

        /// <summary>
        /// The client app's builder always sends false.
        /// </summary>
        [JsonPropertyName("Acknowledged")]
        public bool Acknowledged { get; set; }
    }
}
