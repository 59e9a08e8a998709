/*
 * Queues a CA for deletion, stamping when the request was made and the date the deletion is
 * scheduled for.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBDeleteQModel
{
    [JsonPropertyName("DateRequested")]
    public DateTime DateRequested { get; set; } = DateTime.UtcNow;

    public DBDeleteQModel() { }

    public DBDeleteQModel(DBCAModel dBCA)
    {
        TenantID = dBCA.TenantID;
        CAID = dBCA.CAID;
        // Example: if built at noon UTC on day 0, DateToDelete is noon UTC on day 60, and
        // IsDeleted starts false.
        DateToDelete = DateTime.UtcNow.AddDays(60);
    }
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("DateToDelete")]
    public DateTime DateToDelete { get; set; }
    [JsonPropertyName("IsDeleted")]
    public bool IsDeleted { get; set; }
}
