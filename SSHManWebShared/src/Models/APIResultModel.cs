/*
 * The success flag and message returned by API calls.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models
{
    public class APIResultModel
    {
        /// <summary>
        /// Message has no initializer, so it stays null after this constructor until it is set or
        /// read from JSON.
        /// </summary>
        public APIResultModel()
        {
        }

        public APIResultModel(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        [JsonPropertyName("Success")]
        public bool Success { get; set; }

        [JsonPropertyName("Message")]
        public string Message { get; set; }
    }
}
