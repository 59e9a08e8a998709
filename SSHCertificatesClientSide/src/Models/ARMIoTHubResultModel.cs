namespace SSHCertificatesClientSide.Models
{
    /// <summary>
    /// One page of an ARM list of IoT hubs.
    /// </summary>
    public class ARMIoTHubResultModel : ARMListPage<IoTHubResultChild>
    {
    }
}
