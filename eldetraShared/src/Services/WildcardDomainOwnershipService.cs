using eldetra.Shared.Models;

namespace eldetra.Shared.Services;

/// <summary>
/// Decides how templates and wildcard zones take part in domain ownership validation.
/// </summary>
public static class WildcardDomainOwnershipService
{
  /// <summary>The prefix that marks a name as a zone, `*.example.com`.</summary>
  private const string ZonePrefix = "*.";

  /// <summary>True when the template type offers something to attach a domain ownership validation to at all.</summary>
  public static bool TemplateSupportsWildcardDomainOwnership(string templateType, string templateName)
  {
    // The comparisons are ordinal and case-sensitive, and a null type simply gives false.
    return "SSL Template".Equals(templateType) || IsGlobalSignTemplate(templateType, templateName);
  }

  /// <summary>True when a template offers a way to validate a wildcard, &quot;Allow Wildcard Domain Ownership&quot; counting as one beside the wildcard certificates.</summary>
  public static bool TemplateAllowsWildcardDomainOwnership(bool allowWildcardCertificates, bool allowWildcardDomainOwnership)
  {
    return allowWildcardCertificates || allowWildcardDomainOwnership;
  }

  /// <summary>True when the template offers a way to validate a wildcard, &quot;Allow Wildcard Domain Ownership&quot; counting as one beside the wildcard certificates.</summary>
  public static bool TemplateAllowsWildcardDomainOwnership(DBCATemplates template)
  {
    ArgumentNullException.ThrowIfNull(template);

    // The ownership flag counts only when the template type can carry an ownership validation at
    // all.
    return TemplateAllowsWildcardDomainOwnership(
      template.AllowWildCardDomains
      , template.AllowWildcardDomainOwnership && TemplateSupportsWildcardDomainOwnership(template.CATemplateType, template.TemplateName));
  }

  /// <summary>True when the template only validates domain ownership instead of issuing the wildcard.</summary>
  public static bool TemplateIsOwnershipOnly(string templateType, string templateName, bool allowWildcardCertificates, bool allowWildcardDomainOwnership)
  {
    if (allowWildcardDomainOwnership is false
      || TemplateSupportsWildcardDomainOwnership(templateType, templateName) is false)
    {
      return false;
    }

    // The GlobalSign template is always ownership-only when the flag is set, even if wildcard
    // certificates are allowed.
    if (IsGlobalSignTemplate(templateType, templateName))
    {
      return true;
    }

    // Elsewhere the template is ownership-only only when it does not also issue wildcard
    // certificates.
    return allowWildcardCertificates is false;
  }

  /// <summary>True when the template only validates domain ownership instead of issuing the wildcard.</summary>
  public static bool TemplateIsOwnershipOnly(DBCATemplates template)
  {
    ArgumentNullException.ThrowIfNull(template);

    return TemplateIsOwnershipOnly(template.CATemplateType, template.TemplateName, template.AllowWildCardDomains, template.AllowWildcardDomainOwnership);
  }

  /// <summary>True for the GlobalSign MSSL CA template.</summary>
  public static bool IsGlobalSignTemplate(string templateType, string templateName)
  {
    return "Public CA Template".Equals(templateType) && "GlobalSign MSSL CA".Equals(templateName);
  }

  /// <summary>True when the domain is a wildcard zone, `*.example.com`.</summary>
  public static bool IsZone(string domain)
  {
    return string.IsNullOrEmpty(domain) is false && domain.StartsWith(ZonePrefix, StringComparison.Ordinal);
  }

  /// <summary>The suffix the zone covers, `.example.com` for `*.example.com`.</summary>
  public static string GetZoneSuffix(string zoneDomain)
  {
    if (IsZone(zoneDomain) is false)
    {
      throw new ArgumentException("Error: the domain is not a zone", nameof(zoneDomain));
    }

    // Drops only the `*`, keeping the leading dot. `*.example.com` gives `.example.com`.
    return zoneDomain[1..];
  }

  /// <summary>True for a zone over a whole top level domain, such as `*.com`.</summary>
  public static bool ZoneCoversATopLevelDomain(string zoneDomain)
  {
    // `*.com` gives `com`, which has no dot, so this is true. `*.co.uk` gives `co.uk`, so this is
    // false.
    return GetZoneSuffix(zoneDomain).TrimEnd('.').TrimStart('.').Contains('.') is false;
  }

  /// <summary>True when the name sits inside the zone, or is the zone itself. Case blind.</summary>
  public static bool NameIsInsideZone(string name, string zoneDomain)
  {
    if (string.IsNullOrWhiteSpace(name) || IsZone(zoneDomain) is false)
    {
      return false;
    }

    // Because the suffix keeps its leading dot, `badexample.com` is not inside `*.example.com`,
    // while `*.example.com` itself and `a.b.example.com` are.
    return name.EndsWith(GetZoneSuffix(zoneDomain), StringComparison.OrdinalIgnoreCase);
  }

}
