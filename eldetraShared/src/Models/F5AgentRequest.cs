/*
 * Describes an agent registration for F5 devices. It carries the agent's certificate subject and
 * owners, the CA that issues its certificate, the CAs it may use, and the devices with their
 * endpoints and sign-in credentials.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    public class F5AgentRequest
    {
        public F5AgentRequest()
        {
        }

        [JsonPropertyName("AgentName")]
        public string AgentName { get; set; } = null!;

        [JsonPropertyName("CertificateSubjectName")]
        public string CertificateSubjectName { get; set; } = null!;

        [JsonPropertyName("Owners")]
        public List<AADObjectModel> Owners { get; set; } = new();

        [JsonPropertyName("RequestingCertCA")]
        public CAShortInformationModel RequestingCertCA { get; set; } = null!;

        [JsonPropertyName("AllowedCAs")]
        public List<CAShortInformationModel> AllowedCAs { get; set; } = [];

        [JsonPropertyName("F5Devices")]
        public List<F5RequestModel> F5Devices { get; set; } = [];

        /// <summary>
        /// Tags and NotificationEmails are single strings here, not lists, so any separator format
        /// is left to the code that reads them.
        /// </summary>
        [JsonPropertyName("Tags")]
        public string Tags { get; set; } = null!;

        [JsonPropertyName("NotificationEmails")]
        public string NotificationEmails { get; set; } = null!;
    }

    /// <summary>
    /// One device entry; each carries its own username and password, so a deserialized request
    /// holds device credentials in plain properties.
    /// </summary>
    public class F5RequestModel
    {
        [JsonPropertyName("F5DeviceName")]
        public string F5DeviceName { get; set; } = null!;

        [JsonPropertyName("Endpoint")]
        public string Endpoint { get; set; } = null!;

        [JsonPropertyName("Username")]
        public string Username { get; set; } = null!;

        [JsonPropertyName("Password")]
        public string Password { get; set; } = null!;
    }
}
