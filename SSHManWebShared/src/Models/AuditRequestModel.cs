/*
 * Asks for a given number of audit records.
 */
namespace SSHManWeb.Shared.Models
{
    public class AuditRequestModel
    {
        /// <summary>
        /// Deserialization goes through this constructor, so NumberOfRecords stays 0 when the key
        /// is absent.
        /// </summary>
        public AuditRequestModel()
        {
        }

        public AuditRequestModel(int numberOfRecords)
        {
            NumberOfRecords = numberOfRecords;
        }

        [System.Text.Json.Serialization.JsonPropertyName("NumberOfRecords")]
        public int NumberOfRecords { get; set; }
    }
}
