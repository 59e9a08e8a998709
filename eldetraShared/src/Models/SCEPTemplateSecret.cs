/*
 * Names two SCEP challenge kinds: StaticChallenge (0) and DynamicChallengePassword (1).
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public enum SCEPTemplateSecret
{
    StaticChallenge,

    DynamicChallengePassword
}
