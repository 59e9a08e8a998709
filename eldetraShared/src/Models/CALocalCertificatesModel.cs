/*
 * Groups a CA's identifier and tier with one entry per local worker, each holding a worker ID, a
 * status string and a CA certificate.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class CALocalCertificatesModel
    {
        /// <summary>
        /// CAID and CATier have no initializer, so they stay null until set, unlike the worker
        /// fields that start as empty strings.
        /// </summary>
        [JsonPropertyName ("CAID")]
        public string CAID { get; set; }
        [JsonPropertyName ("CATier")]
        public string CATier { get; set; }
        [JsonPropertyName ("LocalCAs")]
        public List<CALocalWorkerCertModel> LocalCAs { get; set; } = new List<CALocalWorkerCertModel>();
    }

    public class CALocalWorkerCertModel
    {
        [JsonPropertyName("WorkerID")]
        public string WorkerID { get; set; } = string.Empty;
        [JsonPropertyName("Status")]
        public string Status { get; set; } = string.Empty;
        /// <summary>
        /// Like CAID, this stays null unless it is assigned.
        /// </summary>
        [JsonPropertyName("CACertificate")]
        public string CACertificate { get; set; }
    }
}
