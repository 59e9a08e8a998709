using System.Text;

namespace eldetra.Shared.Services;

/// <summary>Resolves `$name$` placeholders.</summary>
public static class CertificatePlaceholderService
{
    /// <summary>The character that surrounds every placeholder name.</summary>
    private const char PlaceholderDelimiter = '$';

    /// <summary>Replaces every recognized placeholder in <paramref name="format"/> with the matching value.</summary>
    /// <remarks>
    /// A placeholder begins with a letter, letters and digits only. A delimiter that opens no
    /// placeholder with a known name stays as typed. Matching is not case-sensitive.
    /// </remarks>
    public static string Resolve(string format, IReadOnlyDictionary<string, string> placeholderValues)
    {
        ArgumentNullException.ThrowIfNull(format);
        ArgumentNullException.ThrowIfNull(placeholderValues);

        // Names are compared case-insensitively here, so two keys differing only in case count as
        // the same name and are rejected as a duplicate.
        Dictionary<string, string> valuesByName = new(StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, string> placeholderValue in placeholderValues)
        {
            if (!IsPlaceholderName(placeholderValue.Key))
            {
                throw new ArgumentException("Error: a placeholder name must be letters and digits starting with a letter", nameof(placeholderValues));
            }

            // A null value is stored as empty, so its placeholder resolves to nothing and is not
            // left as typed.
            if (!valuesByName.TryAdd(placeholderValue.Key, placeholderValue.Value ?? string.Empty))
            {
                throw new ArgumentException("Error: a placeholder name is listed twice", nameof(placeholderValues));
            }
        }

        StringBuilder resolved = new(format.Length);
        int position = 0;
        while (position < format.Length)
        {
            int closingDelimiter = FindClosingDelimiter(format, position);
            // With no closing delimiter or an unknown name, only the opening `$` is copied and
            // scanning resumes at the next character. So in `$a$b$` with only `b` known, the
            // second `$` can still open `$b$`.
            if (closingDelimiter > position
                && valuesByName.TryGetValue(format.Substring(position + 1, closingDelimiter - position - 1), out string? value))
            {
                // Values are appended as they are and never scanned again, so a `$x$` inside a
                // value stays literal.
                resolved.Append(value);
                position = closingDelimiter + 1;
            }
            else
            {
                resolved.Append(format[position]);
                position += 1;
            }
        }

        return resolved.ToString();
    }

    /// <summary>Lists the names that occur in <paramref name="format"/>, each one only once, in order.</summary>
    public static List<string> FindPlaceholders(string format)
    {
        ArgumentNullException.ThrowIfNull(format);

        List<string> names = [];
        for (int position = 0; position < format.Length; position += 1)
        {
            // Every `$` is tried as an opener, so `$a$b$` yields both `a` and `b`, and a closing
            // delimiter can also open the next name.
            int closingDelimiter = FindClosingDelimiter(format, position);
            if (closingDelimiter < 0)
            {
                continue;
            }

            string name = format.Substring(position + 1, closingDelimiter - position - 1);
            // Only the first spelling of a name is kept. `$Host$` followed by `$host$` lists just
            // `Host`.
            bool alreadyFound = names.Contains(name, StringComparer.OrdinalIgnoreCase);
            if (IsPlaceholderName(name) && !alreadyFound)
            {
                names.Add(name);
            }
        }

        return names;
    }

    /// <returns>Where the placeholder that opens at <paramref name="position"/> is closed, or -1 when nothing opens there.</returns>
    private static int FindClosingDelimiter(string format, int position)
    {
        if (format[position] != PlaceholderDelimiter)
        {
            return -1;
        }

        return format.IndexOf(PlaceholderDelimiter, position + 1);
    }

    /// <returns>True when the name is one that could open a placeholder.</returns>
    private static bool IsPlaceholderName(string placeholderName)
    {
        if (string.IsNullOrEmpty(placeholderName) || !char.IsAsciiLetter(placeholderName[0]))
        {
            return false;
        }

        return placeholderName.All(char.IsAsciiLetterOrDigit);
    }
}
