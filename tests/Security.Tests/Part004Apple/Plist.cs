using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace Security.Tests.Part004Apple;

/// <summary>Reads built profiles back: a plist dict's value is the element after its key.</summary>
internal static class Plist
{
    public static XElement Parse(string profile)
    {
        Assert.DoesNotMatch(@"\$[A-Z0-9_]+\$", profile);
        return XDocument.Parse(profile).Root!.Element("dict")!;
    }

    public static XElement? Get(XElement dict, string key) =>
        dict.Elements("key").FirstOrDefault(k => k.Value == key)?.ElementsAfterSelf().First();

    public static string Str(XElement dict, string key) => Get(dict, key)!.Value;

    public static XElement[] Items(XElement dict, string key) => Get(dict, key)!.Elements().ToArray();

    public static string[] Strings(XElement dict, string key) => Items(dict, key).Select(e => e.Value).ToArray();

    public static X509Certificate2 Cert(string cn)
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest("CN=" + cn, key, HashAlgorithmName.SHA256);
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
    }
}
