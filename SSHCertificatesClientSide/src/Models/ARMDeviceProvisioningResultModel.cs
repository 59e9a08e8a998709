namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list of device-provisioning services.
    /// </summary>
    public class ARMDeviceProvisioningResultModel : ARMListPage<DPSResultChild>
    {
    }
}
