namespace ACMELibrary.Services
{
    public static class DnsChallengeValidator
    {
        /// <summary>
        /// The plain form of a DNS identifier: trimmed, without a leading "*." or a trailing dot, in
        /// lower case, so "*.Example.com." and "example.com" give the same name.
        /// </summary>
        public static string NormalizeIdentifier(string identifier)
        {
            string normalized = identifier.Trim();
            if (normalized.StartsWith("*.", StringComparison.Ordinal))
            {
                normalized = normalized[2..];
            }
            return normalized.TrimEnd('.').ToLowerInvariant();
        }
    }
}
