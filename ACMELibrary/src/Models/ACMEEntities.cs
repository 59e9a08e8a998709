/*
 * Holds the fixed strings, key-type names and error codes shared by the ACME code. It covers HTTP
 * header names, the nonce field, challenge types, status values and problem-type URNs. ErrorType
 * is the only type here bound to System.Text.Json; it maps server error URNs to enum members.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ACMELibrary.Models
{
    public static class ACMEConstants
    {
        /// <summary>
        /// These are HTTP response header names: Link carries related URLs, Replay-Nonce the next
        /// nonce for a signed request, and Location the URL of a created resource.
        /// </summary>
        public const string LINK = "Link";
        public const string REPLAYNONCE = "Replay-Nonce";
        public const string HEADERLOCATION = "Location";
        /// <summary>
        /// NONCECACHE ends in a hyphen, so it works as a prefix that callers append their own text
        /// to.
        /// </summary>
        public const string REQUESTNONCE = "nonce";
        public const string NONCECACHE = "nonce-";
        public const string CREATE = "Create";
        public const string UPDATE = "Update";
        public const string HTTPCHALLENGE = "http-01";
        public const string HTTPCHALLENGEURLVALUE = "0";
        public const string DNSCHALLENGE = "dns-01";
        /// <summary>
        /// Lowercase ACME status values, compared against the status field of orders,
        /// authorizations and challenges.
        /// </summary>
        public const string STATUSVALID = "valid";
        public const string STATUSPENDING = "pending";
        public const string STATUSREADY = "ready";
        public const string STATUSINVALID = "invalid";
        public const string STATUSDEACTIVIATED = "deactivated";
    }

    /// <summary>
    /// These are JSON Web Key kty names. EnumMember only sets the wire text for serializers that
    /// read it. This enum has no JsonConverter attribute, so by default System.Text.Json writes it
    /// as a number, and ToString gives OctetSequence rather than "oct".
    /// </summary>
    public enum KeyTypesEnum
    {
        [EnumMember(Value = "EC")]
        EC,
        [EnumMember(Value = "RSA")]
        RSA,
        [EnumMember(Value = "oct")]
        OctetSequence,
        [EnumMember(Value = "OKP")]
        OctetStringKeyPairs
    }

    /// <summary>
    /// The generic converter maps each member to and from the URN in its JsonStringEnumMemberName.
    /// A problem type string not listed here makes deserialization throw a JsonException instead of
    /// yielding a default.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter<ErrorType>))]
    public enum ErrorType
    {
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:accountDoesNotExist")]
        AccountDoesNotExist,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:alreadyRevoked")]
        AlreadyRevoked,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:badCSR")]
        BadCSR,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:badNonce")]
        BadNonce,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:badPublicKey")]
        BadPublicKey,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:badRevocationReason")]
        BadRevocationReason,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:badSignatureAlgorithm")]
        BadSignatureAlgorithm,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:caa")]
        Caa,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:compound")]
        Compound,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:connection")]
        Connection,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:dns")]
        Dns,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:externalAccountRequired")]
        ExternalAccountRequired,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:incorrectResponse")]
        IncorrectResponse,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:invalidContact")]
        InvalidContact,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:malformed")]
        Malformed,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:orderNotReady")]
        OrderNotReady,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:rateLimited")]
        RateLimited,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:rejectedIdentifier")]
        RejectedIdentifier,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:serverInternal")]
        ServerInternal,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:tls")]
        Tls,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:unauthorized")]
        Unauthorized,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:unsupportedContact")]
        UnsupportedContact,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:unsupportedIdentifier")]
        UnsupportedIdentifier,
        [JsonStringEnumMemberName("urn:ietf:params:acme:error:userActionRequired")]
        UserActionRequired
    }
}
