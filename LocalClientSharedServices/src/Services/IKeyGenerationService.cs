/*
 * Contract that makes a BouncyCastle key pair of one KeyType size or curve.
 */
using Org.BouncyCastle.Crypto;

namespace LocalClientSharedServices.Services
{
    public interface IKeyGenerationService
    {
        AsymmetricCipherKeyPair GenerateKeyPair(KeyType keyType);
    }

    public enum KeyType
    {
        Rsa2048,
        Rsa4096,
        EcP256,
        EcP384
    }
}
