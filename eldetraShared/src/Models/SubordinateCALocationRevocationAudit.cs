/*
 * Records one revoked subordinate CA worker location and the certificate serial number behind it,
 * copying CA, worker and location identifiers from a database worker record; JSON deserialization
 * uses the parameterless constructor.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class SubordinateCALocationRevocationAudit
{
    [JsonConstructor]
    public SubordinateCALocationRevocationAudit() { }

    public SubordinateCALocationRevocationAudit(DBCALocalWorkerModel revokedLocation, string serialNumber)
    {
        CAID = revokedLocation.CAID;
        WorkerID = revokedLocation.WorkerID;
        CALocation = revokedLocation.CALocation;
        SerialNumber = serialNumber;
    }

    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("WorkerID")]
    public string WorkerID { get; set; }
    [JsonPropertyName("CALocation")]
    public string CALocation { get; set; }
    [JsonPropertyName("SerialNumber")]
    public string SerialNumber { get; set; }
}
