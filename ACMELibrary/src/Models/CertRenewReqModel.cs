namespace ACMELibrary.Models
{
    /// <summary>
    /// A renewal request forwarded to the CA portal; its fields are defined by the portal.
    /// </summary>
    public class CertRenewReqModel
    {
    }
}
