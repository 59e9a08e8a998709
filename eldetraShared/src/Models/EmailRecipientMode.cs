/*
 * Defines four email recipient modes, valued 0 to 3 in declaration order.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public enum EmailRecipientMode
{
    OwnersOnly,
    OwnersAndSpecified,
    SpecifiedOnly,
    Disabled
}
