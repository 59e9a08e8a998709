/*
 * Device enrollment enums for record status, key state, tombstone kind and purpose, numbered from
 * zero in declaration order.
 */
namespace eldetra.Shared.Models
{
    public enum DeviceEnrollmentRecordStatus
    {
        Pending,
        Final
    }

    public enum DeviceEnrollmentKeyState
    {
        NotArmed,
        Armed,
        Removed
    }

    public enum DeviceEnrollmentTombstoneKind
    {
        Secret,
        Key
    }

    public enum DeviceEnrollmentTombstonePurpose
    {
        Outbox,
        Intent
    }
}
