/*
 * Defines two Apple profile payload scopes: System (0) and User (1).
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Services;

public enum AppleProfilePayloadScope
{
    System,
    User
}
