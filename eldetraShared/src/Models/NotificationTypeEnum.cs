/*
 * Defines five notification categories, with All as the zero default.
 */
namespace eldetra.Shared.Models;

public enum NotificationTypeEnum
{
    All,
    DomainModified,
    CertExpiringSoon,
    CertRenewalInAkv,
    PlatformUpdates
}
