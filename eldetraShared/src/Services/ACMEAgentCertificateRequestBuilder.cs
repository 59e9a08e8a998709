/*
 * Turns a certificate template into a locally generated certificate request for an agent identity
 * or an agent's HTTPS endpoint, and joins an issued certificate into a PEM chain. Both request
 * builders read the template's allowed EKUs through GetTemplateAllowedEKUs. They return null, not
 * an exception, when no suitable EKU is allowed or, for HTTPS, when the host is not a DNS name.
 * Each request puts its subject name in both the CN and a single SAN entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eldetra.Shared.Models;

namespace eldetra.Shared.Services;

public static class ACMEAgentCertificateRequestBuilder
{
    public static CertificateCreateRequestV2Model? Build(
        TemplateDetailsModel sslTemplate,
        string certificateSubjectName)
    {
        ArgumentNullException.ThrowIfNull(sslTemplate);
        ArgumentException.ThrowIfNullOrWhiteSpace(certificateSubjectName);

        // Null means the template allows neither client nor server authentication, so no request
        // can be built.
        var requiredEKU = GetAgentCertificateEKU(sslTemplate);
        if (requiredEKU == null)
        {
            return null;
        }

        return new CertificateCreateRequestV2Model(
            sslTemplate,
            "Generate Locally",
            $"CN={certificateSubjectName}",
            [new SubjectAltValue(certificateSubjectName)],
            [requiredEKU],
            ["Digital Signature", "Key Encipherment"]);
    }

    public static CertificateCreateRequestV2Model? BuildHTTPSCertificateRequest(
        TemplateDetailsModel sslTemplate,
        string agentURL)
    {
        ArgumentNullException.ThrowIfNull(sslTemplate);
        ArgumentException.ThrowIfNullOrWhiteSpace(agentURL);

        if (!Uri.TryCreate(agentURL.Trim(), UriKind.Absolute, out var agentUri))
        {
            throw new ArgumentException("The agent URL must be an absolute URL", nameof(agentURL));
        }

        if (agentUri.HostNameType is not UriHostNameType.Dns)
        {
            return null;
        }

        var templateEKUs = GetTemplateAllowedEKUs(sslTemplate);
        // An empty list counts as unrestricted. Otherwise the any-EKU OID or server authentication
        // must be present, because server authentication is the only EKU this request asks for.
        if (templateEKUs.Count != 0 &&
            !templateEKUs.Contains(ELDETRAConstants.AnyEKU.Oid) &&
            !templateEKUs.Contains(ELDETRAConstants.SERVERAUTHENTICATIONEKU.Oid))
        {
            return null;
        }

        var subjectName = agentUri.IdnHost;

        return new CertificateCreateRequestV2Model(
            sslTemplate,
            "Generate Locally",
            $"CN={subjectName}",
            [new SubjectAltValue(subjectName)],
            [ELDETRAConstants.SERVERAUTHENTICATIONEKU.Oid],
            ["Digital Signature", "Key Encipherment"]);
    }

    public static string BuildCertificateChainPEM(CertificateCreatedResponse issuedCertificate)
    {
        ArgumentNullException.ThrowIfNull(issuedCertificate);
        ArgumentException.ThrowIfNullOrWhiteSpace(issuedCertificate.CertificatePEM);

        var certificateChain = new List<string>
        {
            issuedCertificate.CertificatePEM.Trim()
        };

        // The chain order is leaf, issuing CA, then root. Blank optional parts are skipped, each
        // part is trimmed, and the joined text always ends with one newline.
        if (!string.IsNullOrWhiteSpace(issuedCertificate.IssuingCACertificate))
        {
            certificateChain.Add(issuedCertificate.IssuingCACertificate.Trim());
        }

        if (!string.IsNullOrWhiteSpace(issuedCertificate.RootCertificate))
        {
            certificateChain.Add(issuedCertificate.RootCertificate.Trim());
        }

        return string.Join("\n", certificateChain) + '\n';
    }

    public static List<EKUModel> GetCSREKUs(CertificateCreateRequestV2Model bundleCertificateRequest)
    {
        ArgumentNullException.ThrowIfNull(bundleCertificateRequest);
        ArgumentNullException.ThrowIfNull(bundleCertificateRequest.EKUs);

        // Result order follows AVAILABLEEKUS rather than the request, and request OIDs not found
        // in AVAILABLEEKUS are dropped.
        return [..ELDETRAConstants.AVAILABLEEKUS
            .Where(availableEKU => bundleCertificateRequest.EKUs.Contains(availableEKU.Oid))
            .Select(availableEKU => new EKUModel(availableEKU, true))];
    }

    private static string? GetAgentCertificateEKU(TemplateDetailsModel sslTemplate)
    {
        var templateEKUs = GetTemplateAllowedEKUs(sslTemplate);
        // Client authentication wins whenever it is allowed, including for an empty list, and
        // server authentication is the fallback. A template listing only the server OID gets the
        // server OID; a template listing neither gets null.
        if (templateEKUs.Count == 0 ||
            templateEKUs.Contains(ELDETRAConstants.AnyEKU.Oid) ||
            templateEKUs.Contains(ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid))
        {
            return ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid;
        }

        if (templateEKUs.Contains(ELDETRAConstants.SERVERAUTHENTICATIONEKU.Oid))
        {
            return ELDETRAConstants.SERVERAUTHENTICATIONEKU.Oid;
        }

        return null;
    }

    private static List<string> GetTemplateAllowedEKUs(TemplateDetailsModel sslTemplate)
    {
        var templateEKUs = new List<string>();
        // Null lists count as empty and blank OIDs are removed, so a list holding only blanks is
        // treated as unrestricted by both callers.
        templateEKUs.AddRange(sslTemplate.EKUs ?? []);
        templateEKUs.AddRange((sslTemplate.CustomEKUs ?? []).Select(customEKU => customEKU.Oid));
        templateEKUs.RemoveAll(string.IsNullOrWhiteSpace);
        return templateEKUs;
    }
}
