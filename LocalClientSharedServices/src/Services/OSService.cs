using LocalClientSharedServices.Models;

namespace LocalClientSharedServices.Services;

public static class OSService
{
    /// <summary>
    /// The LocalAppConstants code of the running system; any other system counts as Linux.
    /// </summary>
    public static string GetOSName()
    {
        if (OperatingSystem.IsWindows())
        {
            return LocalAppConstants.WINDOWS;
        }
        if (OperatingSystem.IsAndroid())
        {
            return LocalAppConstants.Android;
        }
        if (OperatingSystem.IsIOS())
        {
            return LocalAppConstants.IOS;
        }
        if (OperatingSystem.IsMacOS())
        {
            return LocalAppConstants.MAC;
        }
        return LocalAppConstants.LINUX;
    }
}
