using eldetra.Shared.Models;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace eldetra.Shared.Services;

/// <summary>
///     Converts certificate subject text into the X.500 name sent to issuers and CAs.
/// </summary>
/// <remarks>
///     BouncyCastle's default entry converter rejects some legacy subject values, such as Common Names longer than
///     the RFC 5280 upper bound or Country values that are not two characters long. Request-supplied text is
///     converted with a legacy converter that encodes those values while retaining BouncyCastle's defaults for all
///     other naming attributes.
///     Use this service instead of calling <see cref="X509Name" /> directly with request-supplied subject text.
///     To consume the resulting <see cref="X509Name" />, prefer passing it directly to BouncyCastle/PKI APIs.
///     For .NET APIs that require an <c>X500DistinguishedName</c>, serialize the <see cref="X509Name" /> with
///     <c>ToAsn1Object().GetDerEncoded()</c> and pass those bytes to the .NET X.509 constructor.
/// </remarks>
public static class X509NameService
{
    /// <summary>
    /// The backslash must stay in this set so that existing backslashes are doubled and the output
    /// can be unescaped back to the input.
    /// </summary>
    private const string AttributeValueSpecialCharacters = "\\\",+;<>=";

    /// <summary>
    /// One shared converter is used by all calls. It keeps no state between calls.
    /// </summary>
    private static readonly LegacySubjectEntryConverter EntryConverter = new();

    /// <summary>
    ///     Parses an RFC 4514-style subject name and appends it in forward order.
    /// </summary>
    /// <param name="subjectName">The subject name text, such as <c>CN=Example,O=Contoso,C=US</c>.</param>
    /// <returns>The parsed X.500 subject name.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="subjectName" /> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentException"><paramref name="subjectName" /> is empty or contains only white space.</exception>
    public static X509Name Create(string subjectName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(subjectName);

        // The shared converter keeps over-long CN and unusual C values from being rejected during
        // parsing.
        return new X509Name(subjectName, EntryConverter);
    }

    /// <summary>
    ///     Parses a subject name and optionally reverses the parsed relative distinguished names.
    /// </summary>
    /// <param name="reverse">
    ///     <see langword="true" /> to reverse the parsed X.500 name; <see langword="false" /> for forward order.
    /// </param>
    /// <param name="subjectName">The subject name text, such as <c>CN=Example,O=Contoso,C=US</c>.</param>
    /// <returns>The parsed X.500 subject name, optionally reversed.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="subjectName" /> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentException"><paramref name="subjectName" /> is empty or contains only white space.</exception>
    public static X509Name Create(bool reverse, string subjectName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(subjectName);

        return new X509Name(reverse, subjectName, EntryConverter);
    }

    /// <summary>
    ///     Escapes characters that have syntactic meaning in RFC 4514 attribute values.
    /// </summary>
    /// <param name="attributeValue">The already unescaped attribute value text.</param>
    /// <returns>
    ///     The escaped attribute value text. A leading space or <c>#</c> and a trailing space are escaped as well.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="attributeValue" /> is <see langword="null" />.</exception>
    public static string EscapeAttributeValue(string attributeValue)
    {
        ArgumentNullException.ThrowIfNull(attributeValue);

        var escapedValue = new StringBuilder(attributeValue.Length);

        for (var i = 0; i < attributeValue.Length; i++)
        {
            var character = attributeValue[i];
            var isFirstCharacter = i == 0;
            // A single-character value is both first and last, so " " becomes "\ ".
            var isLastCharacter = i == attributeValue.Length - 1;

            var requiresEscape =
                AttributeValueSpecialCharacters.Contains(character) ||
                isFirstCharacter && character is ' ' or '#' ||
                isLastCharacter && character == ' ';

            if (requiresEscape)
            {
                escapedValue.Append('\\');
            }

            escapedValue.Append(character);
        }

        return escapedValue.ToString();
    }

    /// <summary>
    ///     Adds a leading Common Name for a bare hostname, or reverses parsed relative distinguished names for
    ///     an explicit subject name.
    /// </summary>
    /// <param name="subjectName">The bare hostname or RFC 4514-style subject name.</param>
    /// <returns>The normalized subject name text.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="subjectName" /> is <see langword="null" />.</exception>
    public static string AddCommonNamePrefixOrReverseRelativeNames(string subjectName)
    {
        ArgumentNullException.ThrowIfNull(subjectName);

        // The check is a substring match, so "cn=" anywhere, even inside a value, counts as an
        // explicit subject and causes reversal rather than a prefix.
        if (!subjectName.Contains("CN=", StringComparison.OrdinalIgnoreCase))
        {
            return $"CN={subjectName}";
        }

        var relativeDistinguishedNames = SplitRelativeDistinguishedNames(subjectName);
        // Only RDN order is reversed. Multi-valued RDNs joined with '+' stay together as one
        // segment.
        relativeDistinguishedNames.Reverse();

        return string.Join(',', relativeDistinguishedNames);
    }

    private static List<string> SplitRelativeDistinguishedNames(string subjectName)
    {
        var relativeDistinguishedNames = new List<string>();
        var currentRelativeDistinguishedName = new StringBuilder();
        var isEscapedCharacter = false;
        var isQuotedValue = false;

        foreach (var character in subjectName)
        {
            // A comma splits names only when it is unescaped and outside quotes. For example,
            // "CN=a\,b,O=x" yields "CN=a\,b" and "O=x".
            var isRdnSeparator = character == ',' && !isEscapedCharacter && !isQuotedValue;
            if (isRdnSeparator)
            {
                relativeDistinguishedNames.Add(currentRelativeDistinguishedName.ToString());
                currentRelativeDistinguishedName.Clear();

                continue;
            }

            // Every character except a separator comma is kept verbatim, escapes and quotes
            // included, so the rejoined text still parses the same way.
            currentRelativeDistinguishedName.Append(character);

            // The character after a backslash is consumed here so that an escaped quote or
            // backslash never changes the quote or escape state.
            if (isEscapedCharacter)
            {
                isEscapedCharacter = false;
                continue;
            }

            // Inside quotes a backslash does not start an escape, so a '"' after it closes the
            // quoted value.
            if (character == '\\' && !isQuotedValue)
            {
                isEscapedCharacter = true;
                continue;
            }

            if (character == '"')
            {
                isQuotedValue = !isQuotedValue;
            }
        }

        // The last segment is always added, so input with no commas gives one element, and a
        // trailing comma gives an empty last element.
        relativeDistinguishedNames.Add(currentRelativeDistinguishedName.ToString());

        return relativeDistinguishedNames;
    }

    /// <summary>
    ///     Parses the subject from an uploaded CSR for certificate issuance.
    /// </summary>
    /// <param name="csrInfo">The CSR model containing either subject text or DER-encoded CSR bytes.</param>
    /// <returns>
    ///     The X.500 subject to issue and any subject parsing exception. When the subject text cannot be parsed,
    ///     the subject is read from the CSR bytes and the parsing exception is returned alongside it.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="csrInfo" /> is <see langword="null" />.</exception>
    public static (X509Name subjectToIssue, Exception? subjectParseException) CreateSubjectToIssue(CSRInfoModel csrInfo)
    {
        ArgumentNullException.ThrowIfNull(csrInfo);

        try
        {
            return (Create(csrInfo.SubjectName), null);
        }
        catch (Exception ex)
        {
            // The fallback parses CSRBytes, so if those are missing or invalid, this constructor's
            // exception replaces the original one rather than being caught.
            var csr = new Pkcs10CertificationRequest(csrInfo.CSRBytes);
            var certificationRequestInfo = csr.GetCertificationRequestInfo();

            return (certificationRequestInfo.Subject, ex);
        }
    }

    /// <summary>
    ///     Reads Common Name attribute values from the uploaded CSR subject.
    /// </summary>
    /// <param name="csrInfo">The CSR model containing either subject text or DER-encoded CSR bytes.</param>
    /// <returns>Common Name attribute values in the parsed subject order.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="csrInfo" /> is <see langword="null" />.</exception>
    public static List<string> GetCommonNames(CSRInfoModel csrInfo)
    {
        // A subject parse failure is dropped here; only the resolved subject is used.
        var (subject, _) = CreateSubjectToIssue(csrInfo);

        try
        {
            // The subject is re-read from its ASN.1 form first. The parsed name's value list is
            // the fallback if that read throws.
            return ReadCommonNames(subject.ToAsn1Object());
        }
        catch (Exception)
        {
            return [.. subject.GetValueList(X509Name.CN)];
        }
    }

    /// <summary>
    ///     Reads Common Name attribute values from a .NET X.500 distinguished name.
    /// </summary>
    /// <param name="subjectName">The .NET subject name whose raw ASN.1 bytes are parsed by BouncyCastle.</param>
    /// <returns>Common Name attribute values in the parsed subject order.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="subjectName" /> is <see langword="null" />.</exception>
    public static List<string> GetCommonNames(X500DistinguishedName subjectName)
    {
        ArgumentNullException.ThrowIfNull(subjectName);

        return ReadCommonNames(Asn1Object.FromByteArray(subjectName.RawData));
    }

    private static List<string> ReadCommonNames(Asn1Object encodedSubject)
    {
        return [.. X509Name.GetInstance(encodedSubject).GetValueList(X509Name.CN)];
    }
}

/// <summary>
///     Converts certificate subject entries while preserving legacy subject strings that BouncyCastle's default
///     converter rejects.
/// </summary>
public class LegacySubjectEntryConverter : X509DefaultEntryConverter
{
    private const int Rfc5280CommonNameUpperBound = 64;
    private const int Iso3166CountryCodeLength = 2;

    /// <summary>Converts a subject component to an ASN.1 string type.</summary>
    /// <param name="oid">The subject attribute object identifier.</param>
    /// <param name="value">The subject attribute value text.</param>
    /// <returns>
    ///     UTF8String for overlong CN values, PrintableString for non-two-letter C values, or the default converted value.
    /// </returns>
    public override Asn1Object GetConvertedValue(DerObjectIdentifier? oid, string value)
    {
        // A leading '#' marks a hex-encoded value, so it goes straight to the default converter
        // before any length rule is applied.
        if (value.Length > 0 && value[0] == '#')
        {
            return base.GetConvertedValue(oid, value);
        }

        // Strips only a single leading backslash, so an escaped leading space or '#' (e.g. "\#abc"
        // becomes "#abc") is measured and encoded without its escape; escapes later in the value
        // are left as they are.
        var unescapedValue =  value.Length > 0 && value[0] == '\\' ? value[1..] : value;

        // Common Names over 64 characters are encoded as UTF8String directly instead of going
        // through the default converter. For example, a 70-character CN is kept whole.
        if (X509Name.CN.Equals(oid) && unescapedValue.Length > Rfc5280CommonNameUpperBound)
        {
            return new DerUtf8String(unescapedValue);
        }

        // A Country value that is not exactly two characters, such as "USA" or "", is written as
        // PrintableString. The value is not validated against the PrintableString character set
        // here.
        if (X509Name.C.Equals(oid) && unescapedValue.Length != Iso3166CountryCodeLength)
        {
            return new DerPrintableString(unescapedValue);
        }

        // The original value, escape included, is passed on so the default conversion of every
        // other attribute stays unchanged.
        return base.GetConvertedValue(oid, value);
    }
}
