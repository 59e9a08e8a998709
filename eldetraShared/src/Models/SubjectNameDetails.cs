using eldetra.Shared.Services;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

public class SubjectNameDetails
{
    [JsonPropertyName("CN")]
    public string? CN { get; set; }

    [JsonPropertyName("Surname")]
    public string? Surname { get; set; }

    [JsonPropertyName("GivenName")]
    public string? GivenName { get; set; }

    [JsonPropertyName("O")]
    public string? O { get; set; }

    /// <summary>
    /// OUs should never be set from user input for a cert request (or even a CA). They're set by Managed Apps or by CA internals and must not be part of a Subject Alternative Name.
    /// </summary>
    [JsonPropertyName("OUs")]
    public List<string>? OUs { get; set; }

    [JsonPropertyName("ST")]
    public string? ST { get; set; }

    [JsonPropertyName("L")]
    public string? L { get; set; }

    [JsonPropertyName("C")]
    public string? C { get; set; }

    [JsonPropertyName("T")]
    public string? T { get; set; }

    [JsonPropertyName("SerialNumber")]
    public string? SerialNumber { get; set; }

    [JsonPropertyName("Email")]
    public string? Email { get; set; }

    /// <summary>
    /// Builds the subject as comma-separated attribute pairs, emailing first and CN last; null or
    /// empty fields are skipped, and each value is escaped so that a comma or equals sign stays in
    /// its own attribute. Example: C="US", O="Contoso", CN="web" gives "C=US, O=Contoso, CN=web".
    /// </summary>
    public string ToX509NameString()
    {
        // Attributes are added in a fixed order, so reordering these blocks changes the resulting
        // name string.
        var nameStrings = new List<string>();

        if (!string.IsNullOrEmpty(Email))
            nameStrings.Add($"EMAILADDRESS={X509NameService.EscapeAttributeValue(Email)}");

        if (!string.IsNullOrEmpty(SerialNumber))
            nameStrings.Add($"SERIALNUMBER={X509NameService.EscapeAttributeValue(SerialNumber)}");

        if (!string.IsNullOrEmpty(C))
            nameStrings.Add($"C={X509NameService.EscapeAttributeValue(C)}");

        if (!string.IsNullOrEmpty(L))
            nameStrings.Add($"L={X509NameService.EscapeAttributeValue(L)}");

        if (!string.IsNullOrEmpty(T))
            nameStrings.Add($"T={X509NameService.EscapeAttributeValue(T)}");

        if (!string.IsNullOrEmpty(ST))
            nameStrings.Add($"ST={X509NameService.EscapeAttributeValue(ST)}");

        // Each OU becomes its own entry, in list order; an empty OU string is still added as
        // "OU=".
        if (OUs is not null)
        {
            foreach(var OU in OUs)
            {
                nameStrings.Add($"OU={X509NameService.EscapeAttributeValue(OU)}");
            }
        }

        if (!string.IsNullOrEmpty(O))
            nameStrings.Add($"O={X509NameService.EscapeAttributeValue(O)}");

        if (!string.IsNullOrEmpty(GivenName))
            nameStrings.Add($"GIVENNAME={X509NameService.EscapeAttributeValue(GivenName)}");

        // The surname key is lowercase here, unlike the other keys.
        if (!string.IsNullOrEmpty(Surname))
            nameStrings.Add($"surname={X509NameService.EscapeAttributeValue(Surname)}");

        if (!string.IsNullOrEmpty(CN))
            nameStrings.Add($"CN={X509NameService.EscapeAttributeValue(CN)}");

        // If every field is empty the result is an empty string.
        return string.Join(", ", nameStrings);
    }
}
