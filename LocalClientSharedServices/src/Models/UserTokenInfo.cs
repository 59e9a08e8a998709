/*
 * Summarizes a signed-in user as name, email, object id and a current flag, with equality and
 * hashing keyed on ObjectId.
 */
namespace LocalClientSharedServices.Models
{
    public class UserTokenInfo : IEquatable<UserTokenInfo?>
    {
        public UserTokenInfo() {}

        public UserTokenInfo(string username, string email, string objectId, bool isCurrent)  {
            Username = username;
            Email = email;
            ObjectId = objectId;
            IsCurrent = isCurrent;
        }

        /// <summary>
        /// Reading Username and Email decodes the response's access token, so a malformed token
        /// throws here. IsCurrent stays false.
        /// </summary>
        public UserTokenInfo(TokenResponse response) {
            Username = response.Username;
            Email = response.Email;
            ObjectId = response.ObjectId;
        }

        public UserTokenInfo(TokenResponse response, bool isCurrent) {
            Username = response.Username;
            Email = response.Email;
            ObjectId = response.ObjectId;
            IsCurrent = isCurrent;
        }

        public string Username { get; set; }
        public string Email { get; set; }
        public string ObjectId { get; set; }
        public bool IsCurrent { get; set; }

        public bool Equals(UserTokenInfo? other) {
            // An instance without ObjectId, such as one from a deserialized token, equals only
            // itself, and no instance equals null.
            return ReferenceEquals(this, other) || other is not null && ObjectId is not null && string.Equals(ObjectId, other.ObjectId);
        }

        public override bool Equals(object? obj) => Equals(obj as UserTokenInfo);

        /// <summary>
        /// Matches Equals: equal ObjectIds give equal hashes, and a null ObjectId hashes to 0.
        /// </summary>
        public override int GetHashCode() => ObjectId?.GetHashCode() ?? 0;
    }
}
