/*
 * Checks the format helpers used to seal device-enrollment key material: the wrap-key thumbprint,
 * the additional data bound into AES-GCM, the JSON form of the key material and its hash. The
 * first test passes the thumbprint it gets into the additional-data builder and then uses that
 * data in a real encrypt and decrypt, so the helpers are tested together. The second test
 * serialises a model, reads it back and serialises it again, which shows the bytes do not drift.
 */
using eldetra.Shared.Models;
using eldetra.Shared.Services;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Security.Tests.Part004Services;

public class DeviceEnrollmentForestKeyFormatServiceTests
{
    [Fact]
    public void UploadAdditionalDataAndWrapKeyThumbprint()
    {
        using var wrapKey = RSA.Create(2048);
        var spki = wrapKey.ExportSubjectPublicKeyInfo();

        // The thumbprint is taken over the decoded SPKI bytes, not over the Base64 text, and comes
        // back as uppercase hex. An empty string gives null instead of a hash.
        var thumbprint = DeviceEnrollmentForestKeyFormatService.GetWrapKeyThumbprint(Convert.ToBase64String(spki));

        Assert.Equal(Convert.ToHexString(SHA256.HashData(spki)), thumbprint);
        Assert.Null(DeviceEnrollmentForestKeyFormatService.GetWrapKeyThumbprint(""));
        Assert.Throws<FormatException>(() => DeviceEnrollmentForestKeyFormatService.GetWrapKeyThumbprint("not base64!"));

        // Each part is normalised separately: the lowercased thumbprint comes back uppercase, the
        // tenant is lowercased, the realm is uppercased, and the three are joined by bars.
        var aad = DeviceEnrollmentForestKeyFormatService.GetUploadAdditionalData(thumbprint!.ToLowerInvariant(), "ABC-Tenant", "corp.example");
        Assert.Equal($"{thumbprint}|abc-tenant|CORP.EXAMPLE", Encoding.UTF8.GetString(aad));
        Assert.Throws<ArgumentException>(() => DeviceEnrollmentForestKeyFormatService.GetUploadAdditionalData("ab", " ", "corp"));

        // Both sides bind the same AAD into AES-GCM, so a different realm fails authentication.
        var key = RandomNumberGenerator.GetBytes(DeviceEnrollmentForestKeyFormatService.ContentKeyLength);
        var nonce = RandomNumberGenerator.GetBytes(DeviceEnrollmentForestKeyFormatService.GcmNonceLength);
        var plaintext = "material"u8.ToArray();
        var ciphertext = new byte[plaintext.Length];
        var tag = new byte[DeviceEnrollmentForestKeyFormatService.GcmTagLength];
        using var gcm = new AesGcm(key, tag.Length);
        gcm.Encrypt(nonce, plaintext, ciphertext, tag, aad);
        var decrypted = new byte[plaintext.Length];
        // The tenant and realm differ in case from the encrypting call, but they normalise to the
        // same bytes, so the tag still verifies.
        gcm.Decrypt(nonce, ciphertext, tag, decrypted, DeviceEnrollmentForestKeyFormatService.GetUploadAdditionalData(thumbprint, "abc-tenant", "CORP.example"));
        Assert.Equal(plaintext, decrypted);
        // ThrowsAny is used because .NET reports a tag mismatch with a subclass of
        // CryptographicException.
        Assert.ThrowsAny<CryptographicException>(() => gcm.Decrypt(nonce, ciphertext, tag, decrypted,
            DeviceEnrollmentForestKeyFormatService.GetUploadAdditionalData(thumbprint, "abc-tenant", "other.example")));
    }

    [Fact]
    public void KeyMaterialSerialisesStablyAndHashes()
    {
        var material = new DeviceEnrollmentKeyMaterialModel("CORP.EXAMPLE", "S-1-5-21-1-2-3-1001", "krbtgt_ez", 7,
            [new DeviceEnrollmentKeyMaterialEntryModel(18, [1, 2, 3])],
            [new DeviceEnrollmentForestDomainModel("corp.example", "S-1-5-21-1-2-3")]);

        var bytes = DeviceEnrollmentForestKeyFormatService.SerializeKeyMaterial(material);

        // Property order follows the model. The key bytes 1, 2, 3 appear as the Base64 text AQID,
        // and the unset trust flag is written as false.
        Assert.Equal("{\"Realm\":\"CORP.EXAMPLE\",\"AccountSID\":\"S-1-5-21-1-2-3-1001\",\"SAMAccountName\":\"krbtgt_ez\",\"Kvno\":7,"
            + "\"Keys\":[{\"EncryptionType\":18,\"Key\":\"AQID\"}],"
            + "\"Domains\":[{\"DnsName\":\"corp.example\",\"DomainSID\":\"S-1-5-21-1-2-3\",\"IsTrustedForest\":false}]}", Encoding.UTF8.GetString(bytes));
        var reread = JsonSerializer.Deserialize<DeviceEnrollmentKeyMaterialModel>(bytes)!;
        Assert.Equal(bytes, DeviceEnrollmentForestKeyFormatService.SerializeKeyMaterial(reread));
        Assert.Equal(Convert.ToHexString(SHA256.HashData(bytes)), DeviceEnrollmentForestKeyFormatService.GetMaterialHash(bytes));
        // An empty input still hashes to a full 64-character uppercase digest, not to an empty
        // string.
        Assert.Matches("^[0-9A-F]{64}$", DeviceEnrollmentForestKeyFormatService.GetMaterialHash([]));
    }
}
