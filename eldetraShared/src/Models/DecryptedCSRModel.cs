/*
 * Result of decrypting a certificate signing request. It holds a success flag, the decrypted text,
 * the encryption and hashing algorithm identifiers, a legacy flag and the message recipient. The
 * shorter constructors leave the algorithms null and IsLegacy false.
 */
using System.Security.Cryptography;

namespace eldetra.Shared.Models
{
    public class DecryptedCSRModel
    {
        public bool Success { get; set; }
        public string DecryptedValue { get; set; }
        public Oid EncryptionAlgorithm { get; set; }
        public Oid HashingAlgorithm { get; set; }
        public bool IsLegacy { get; set; }
        public SCEPMessageRecipientModel Recipient { get; set; }

        /// <summary>
        /// Describes a failed result by default: Success false, empty text and null algorithms,
        /// with Recipient left null.
        /// </summary>
        public DecryptedCSRModel()
        {
            this.Success = false;
            this.DecryptedValue = string.Empty;
            this.EncryptionAlgorithm = null;
            this.HashingAlgorithm = null;
            this.IsLegacy = false;
        }

        /// <summary>
        /// Only this constructor sets the algorithm identifiers and IsLegacy from arguments.
        /// </summary>
        public DecryptedCSRModel(bool success, string decryptedValue, Oid encryptionAlgorithm,  Oid hashingAlgorithm, bool isLegacy, SCEPMessageRecipientModel recipient)
        {
            Success = success;
            DecryptedValue = decryptedValue;
            EncryptionAlgorithm = encryptionAlgorithm;
            HashingAlgorithm = hashingAlgorithm;
            IsLegacy = isLegacy;
            Recipient = recipient;
        }

        /// <summary>
        /// Runs the two-argument constructor first, then sets the recipient; the algorithms stay
        /// null and IsLegacy stays false.
        /// </summary>
        public DecryptedCSRModel(bool success, string decryptedValue, SCEPMessageRecipientModel recipient) : this(success, decryptedValue)
        {
            Recipient = recipient;
        }

        /// <summary>
        /// Sets only the success flag and text; IsLegacy stays false and Recipient stays null.
        /// </summary>
        public DecryptedCSRModel(bool success, string decryptedValue)
        {
            Success = success;
            DecryptedValue = decryptedValue;
            EncryptionAlgorithm = null;
            HashingAlgorithm = null;
        }
    }
}
