namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list of role assignments.
    /// </summary>
    public class ARMRBACResponseModel : ARMListPage<ARMACLs>
    {
    }
}
