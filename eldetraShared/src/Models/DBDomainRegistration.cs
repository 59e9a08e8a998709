using ACMELibrary.Services;
using eldetra.Shared.Services;
using SSHManWeb.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>
/// Domain registration row holding notification and DNS challenge settings.
/// </summary>
public class DBDomainRegistration
{
	/// <summary>
	/// 16 bytes gives 32 hex characters for the delegation id. IsValidDelegationId depends on the
	/// same constant.
	/// </summary>
	private const int DelegationIdHashBytes = 16;

    [Key]
    [JsonPropertyName("TenantID")]
    public string TenantID { get; set; }
    [JsonPropertyName("CAID")]
    public string CAID { get; set; }
    [JsonPropertyName("TemplateID")]
    public string TemplateID { get; set; }
    [JsonPropertyName("Domain")]
    public string Domain { get; set; }
    [JsonPropertyName("DomainID")]
    public string? DomainID { get; set; }
    [JsonPropertyName("CAFriendlyName")]
    public string CAFriendlyName { get; set; }
    [JsonPropertyName("SendToNotificationEmailsOnly")]
    public bool SendToNotificationEmailsOnly { get; set; }
    [JsonPropertyName("NotificationEmails")]
    public string NotificationEmails { get; set; } = string.Empty;
    [JsonPropertyName("NotifyDomainModifications")]
    public bool NotifyDomainModifications { get; set; } = true;
    [JsonPropertyName("NotifyCertExpiringSoon")]
    public bool NotifyCertExpiringSoon { get; set; } = true;
    [JsonPropertyName("NotifyCertRenewalInAkv")]
    public bool NotifyCertRenewalInAkv { get; set; } = true;
    [JsonPropertyName("DnsProvider")]
    public DnsProviderType? DnsProvider { get; set; }
    [JsonPropertyName("DnsZoneId")]
    public string DnsZoneId { get; set; } = string.Empty;
    [JsonPropertyName("DnsSecret")]
    public string? DnsSecret { get; set; } = string.Empty;
    [JsonPropertyName("CnameDelegationId")]
    public string? CnameDelegationId { get; set; } = string.Empty;
    [JsonPropertyName("DelegationRecordZone")]
    public string? DelegationRecordZone { get; set; } = string.Empty;
    [JsonPropertyName("AllowSubdomainCredentialReuse")]
    public bool AllowSubdomainCredentialReuse { get; set; }
    public DBDomainRegistration() { }
    /// <summary>
    /// Copies every column, including DnsSecret. A new column has to be added here too, or copies
    /// will silently drop it.
    /// </summary>
    public DBDomainRegistration(DBDomainRegistration registration)
    {
        TenantID = registration.TenantID;
        CAID = registration.CAID;
        TemplateID = registration.TemplateID;
        CAFriendlyName = registration.CAFriendlyName;
        NotificationEmails = registration.NotificationEmails;
        SendToNotificationEmailsOnly = registration.SendToNotificationEmailsOnly;
        NotifyDomainModifications = registration.NotifyDomainModifications;
        NotifyCertExpiringSoon = registration.NotifyCertExpiringSoon;
        NotifyCertRenewalInAkv = registration.NotifyCertRenewalInAkv;
        Domain = registration.Domain;
        DomainID = registration.DomainID;
        DnsProvider = registration.DnsProvider;
        DnsZoneId = registration.DnsZoneId;
        DnsSecret = registration.DnsSecret;
        CnameDelegationId = registration.CnameDelegationId;
        DelegationRecordZone = registration.DelegationRecordZone;
        AllowSubdomainCredentialReuse = registration.AllowSubdomainCredentialReuse;
    }

    /// <summary>
    /// The DNS columns keep their defaults here. An empty or whitespace domainID is replaced by a
    /// hash of Domain and CAID, so the same pair always gets the same id.
    /// </summary>
    public DBDomainRegistration(DomainInformationModel domainInfo, string tenantID, string domainID)
    {
        TenantID = tenantID;
        CAID = domainInfo.CAID;
        TemplateID = domainInfo.TemplateID;
        Domain = domainInfo.Domain;
        CAFriendlyName = domainInfo.CAFriendlyName;
        // A null or empty list leaves NotificationEmails empty. Otherwise the addresses are joined
        // with ';', for example "a@x;b@y".
        if (domainInfo.NotificationEmails != null && domainInfo.NotificationEmails.Any())
        {
            NotificationEmails = string.Join(';', domainInfo.NotificationEmails);
        }
        SendToNotificationEmailsOnly = domainInfo.SendToNotificationEmailsOnly;
        NotifyDomainModifications = domainInfo.NotifyDomainModifications;
        NotifyCertExpiringSoon = domainInfo.NotifyCertExpiringSoon;
        NotifyCertRenewalInAkv = domainInfo.NotifyCertRenewalInAkv;
        // This hashes Domain as received, without normalizing it. The two-argument GetDelegationId
        // normalizes first, so the two can disagree.
        DomainID = string.IsNullOrWhiteSpace(domainID) ? CalculateDomainIdHash(Domain, CAID) : domainID;
    }

    /// <summary>
    /// Hashes the text "domain:caId" as ASCII and returns the base64 SHA-256 digest, which is
    /// always 44 characters. Non-ASCII characters become '?' before hashing, so different inputs
    /// can hash the same.
    /// </summary>
    public static string CalculateDomainIdHash(string domain, string caId)
    {
        string data = string.Join(':', domain, caId);
        byte[] hashBytes = SHA256.HashData(Encoding.ASCII.GetBytes(data));
        return Convert.ToBase64String(hashBytes);
    }

	/// <summary>
	/// Returns the stable CNAME delegation id derived from a domain ID: the first 128 bits of
	/// the SHA-256 hash encoded as lowercase hex. This value becomes a DNS label, so it may
	/// only contain hostname-label characters. Once a domain has been accepted and users may
	/// have pointed DNS at the delegation record, this calculation must not change.
	/// </summary>
	public static string GetDelegationId(string domainId)
	{
		if (string.IsNullOrWhiteSpace(domainId))
		{
			throw new ArgumentException("Domain ID cannot be empty", nameof(domainId));
		}

		byte[] hashBytes;
		try
		{
			hashBytes = Convert.FromBase64String(domainId);
		}
		catch (FormatException e)
		{
			throw new ArgumentException("Domain ID is not a valid base64 hash", nameof(domainId), e);
		}

		// Base64 that decodes to fewer than 16 bytes is rejected. Only the first 16 bytes are used
		// from longer input.
		if (hashBytes.Length < DelegationIdHashBytes)
		{
			throw new ArgumentException("Domain ID hash is too short", nameof(domainId));
		}

		return Convert.ToHexStringLower(hashBytes.AsSpan(0, DelegationIdHashBytes));
	}

	/// <summary>
	/// Convenience overload that calculates the domain ID hash before deriving the CNAME
	/// delegation id.
	/// </summary>
	public static string GetDelegationId(string domain, string caId)
	{
		return GetDelegationId(CalculateDomainIdHash(DnsChallengeValidator.NormalizeIdentifier(domain), caId));
	}

	/// <summary>
	/// The complementary wildcard/base domain derived server-side from a domain: a base
	/// domain yields its wildcard certificate identifier (<c>example.com</c> to
	/// <c>*.example.com</c>) and vice versa. Any existing wildcard marker on the input is
	/// dropped so <c>*.example.com</c> and <c>example.com</c> produce the same value.
	/// </summary>
	public static string GetChallengeCounterpartDomain(string domain)
	{
		// The wildcard check runs on the trimmed text, so surrounding whitespace still lets a
		// wildcard input be recognized.
		string normalized = domain.Trim();
		if (normalized.StartsWith("*.", StringComparison.Ordinal))
		{
			return DnsChallengeValidator.NormalizeIdentifier(normalized);
		}
		else
		{
			return "*." + DnsChallengeValidator.NormalizeIdentifier(normalized);
		}
	}

	/// <summary>
	/// Whether the given value is a syntactically valid CNAME delegation id: 32 lowercase
	/// hex characters. Legacy GUID-form delegation ids intentionally fail this check.
	/// </summary>
	public static bool IsValidDelegationId(string delegationId)
	{
		// Accepts only exactly 32 characters.
		if (string.IsNullOrWhiteSpace(delegationId) || delegationId.Length != DelegationIdHashBytes * 2)
		{
			return false;
		}

		foreach (char c in delegationId)
		{
			// Uppercase A–F is rejected, matching the lowercase output of GetDelegationId.
			bool isDigit = c is >= '0' and <= '9';
			bool isLowerHex = c is >= 'a' and <= 'f';
			if (!isDigit && !isLowerHex)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Builds the provider credentials from the registration's DNS columns. Returns null
	/// when the credentials cannot satisfy domain-scope validation, for example when
	/// over-registration carries credentials whose restriction does not reach this domain.
	/// </summary>
	public DnsChallengeCredentials? GetDnsCredentials()
	{
		// Without a provider there are no credentials, whatever the other DNS columns hold.
		if (!DnsProvider.HasValue)
		{
			return null;
		}

		var credentials = new DnsChallengeCredentials(
			DnsProvider.Value,
			TenantID,
			DnsZoneId,
			DnsSecret,
			Domain,
			CnameDelegationId,
			DelegationRecordZone,
			AllowSubdomainCredentialReuse);

		// requireSecretForProvider false lets an empty DnsSecret pass this check. Any failed
		// validation gives null rather than an error.
		var validation = ELDETRAObjectValidatorService.ValidateDnsCredentials(credentials, requireSecretForProvider: false);
		return validation.Success ? credentials : null;
	}
}
