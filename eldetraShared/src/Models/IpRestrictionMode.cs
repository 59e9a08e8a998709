/*
 * Defines three IP restriction modes, with None as the zero default.
 */
namespace eldetra.Shared.Models;

public enum IpRestrictionMode
{
    None,

    Allow,

    Block
}
