/*
 * Carries a directory object's id, display name and type under fixed JSON keys.
 */
using System.Text.Json.Serialization;

namespace SSHManWeb.Shared.Models;

/// <summary>A directory object (user, group or application) of Microsoft Entra ID.</summary>
public class AADObjectModel
{
    [JsonPropertyName("ObjectId")]
    public string ObjectId { get; set; } = string.Empty;
    [JsonPropertyName("FriendlyName")]
    public string FriendlyName { get; set; } = string.Empty;
    [JsonPropertyName("ObjectType")]
    public string ObjectType { get; set; } = string.Empty;

    /// <summary>
    /// System.Text.Json uses this constructor because it is public and parameterless, so fields
    /// absent from the JSON stay empty strings.
    /// </summary>
    public AADObjectModel()
    {
    }

    public AADObjectModel(string objectId, string friendlyName, string objectType)
    {
        ObjectId = objectId;
        FriendlyName = friendlyName;
        ObjectType = objectType;
    }
}
