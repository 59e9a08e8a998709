/*
 * Records one owner of a subscription: a directory object's ID, display name and type, together
 * with the subscription and tenant it belongs to. Owners are built either from a directory object
 * and an admin-info model, or by copying an existing owner onto another subscription.
 */
using SSHManWeb.Shared.Models;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DbSubscriptionOwnersModel
    {
        [JsonPropertyName("ObjectFriendlyName")]
        public string ObjectFriendlyName { get; set; } = string.Empty;

        public DbSubscriptionOwnersModel() { }

        /// <summary>
        /// Subscription and tenant come from the admin-info model; the object ID, friendly name and
        /// type come from the directory object.
        /// </summary>
        public DbSubscriptionOwnersModel(AADObjectModel aadObject, DbSubscriptionAdminInfoModel tenantInfo)
        {
            this.SubscriptionID = tenantInfo.SubscriptionID;
            this.TenantID = tenantInfo.TenantID;
            this.ObjectID = aadObject.ObjectId;
            this.ObjectFriendlyName = aadObject.FriendlyName;
            this.ObjectType = aadObject.ObjectType;
        }

        /// <summary>
        /// Copies every field from existingOwner except SubscriptionID, which is replaced, so the
        /// same object can be recorded as owner of another subscription.
        /// </summary>
        public DbSubscriptionOwnersModel(string subscriptionID, DbSubscriptionOwnersModel existingOwner)
        {
            this.SubscriptionID = subscriptionID;
            this.TenantID = existingOwner.TenantID;
            this.ObjectID = existingOwner.ObjectID;
            this.ObjectFriendlyName = existingOwner.ObjectFriendlyName;
            this.ObjectType = existingOwner.ObjectType;
        }

        /// <summary>
        /// Declared nullable, unlike the other ID strings in this class.
        /// </summary>
        [JsonPropertyName("SubscriptionID")]
        public string? SubscriptionID { get; set; }

        [JsonPropertyName("TenantID")]
        public string TenantID { get; set; }

        [JsonPropertyName("ObjectID")]
        public string ObjectID { get; set; }

        [JsonPropertyName("ObjectType")]
        public string ObjectType { get; set; }
    }
}
