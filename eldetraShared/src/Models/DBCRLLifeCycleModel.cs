/*
 * Records one CRL schedule per CA worker. The constructors seed it in one of two ways: from a
 * local worker plus the main CA's overlap and length settings, or by copying an earlier record's
 * identity and settings while leaving both timestamps at their defaults.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class DBCRLLifeCycleModel
{
    public DBCRLLifeCycleModel()
    {
    }

    public DBCRLLifeCycleModel(DBCALocalWorkerModel localCA, DBCAModel mainCA)
    {
        TenantID = localCA.TenantID;
        // ExpireDate starts at the current UTC time rather than a future date, and LastIssued is
        // not set here.
        ExpireDate = DateTime.UtcNow;
        CAID = localCA.CAID;
        SubID = localCA.SubID;
        Location = localCA.CALocation;
        OverlapInHours = mainCA.CRLOverlap;
        CRLDurationDays = mainCA.CRLLength;
        WorkerID = localCA.WorkerID;
    }

    public DBCRLLifeCycleModel(DBCRLLifeCycleModel oldCRL)
    {
        TenantID = oldCRL.TenantID;
        CAID = oldCRL.CAID;
        SubID = oldCRL.SubID;
        Location = oldCRL.Location;
        OverlapInHours = oldCRL.OverlapInHours;
        CRLDurationDays = oldCRL.CRLDurationDays;
        WorkerID = oldCRL.WorkerID;
    }
    public string TenantID { get; set; }
    public DateTime ExpireDate { get; set; }
    public DateTime LastIssued { get; set; }
    public string CAID { get; set; }
    public string SubID { get; set; }
    public string Location { get; set; }
    public string WorkerID { get; set; }
    public int OverlapInHours { get; set; }
    public int CRLDurationDays { get; set; }
}
