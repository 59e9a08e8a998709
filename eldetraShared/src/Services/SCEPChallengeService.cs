using System.Security.Cryptography;

namespace eldetra.Shared.Services;

/// <summary>Creates SCEP challenges.</summary>
public static class SCEPChallengeService
{
  /// <summary>
  /// Only the hex characters.
  /// </summary>
  private const string ScepChars = "ABCDEF0123456789";

  /// <returns>A cryptographically random challenge `<paramref name="length"/>` characters long.</returns>
  public static string CreateChallenge(int length)
  {
    // Each character is drawn independently from the 16 hex characters, giving 4 bits per
    // character.
    return new string(RandomNumberGenerator.GetItems(ScepChars.AsSpan(), length));
  }
}
