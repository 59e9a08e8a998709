/*
 * Carries one local CA worker entry as a JSON model: the worker ID, the CA location and the CA
 * certificate text. MSPStaticScepEnrollmentModel holds a list of these in LocalCAs.
 */
using SSHManWeb.Shared.Services;
using System.ComponentModel.DataAnnotations;
using System.Net.Security;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Data model for setting up a static scep template and creation of a kv
    /// </summary>
    public class MSPLocalCAModel
    {
        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; } = string.Empty;

        [JsonPropertyName("CALocation")]
        public string CALocation { get; set; } = string.Empty;

        [JsonPropertyName("CACertificate")]
        public string CACertificate { get; set; } = string.Empty;

        /// <summary>
        /// Marked as the JSON constructor, so deserialization builds an instance with empty-string
        /// defaults and then fills each property by its JSON name.
        /// </summary>
        [JsonConstructor]
        public MSPLocalCAModel()
        {
        }

        public MSPLocalCAModel(string workerID, string caLocation, string caCertificate)
        {
            WorkerID = workerID;
            CALocation = caLocation;
            CACertificate = caCertificate;
        }
    }
}
