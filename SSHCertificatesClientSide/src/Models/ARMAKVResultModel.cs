namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list of key vaults.
    /// </summary>
    public class ARMAKVResultModel : ARMListPage<AKVResultChild>
    {
    }
}
