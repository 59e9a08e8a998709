/*
 * Body naming the profile whose Apple download token is requested; its JSON key is ProfileId.
 */
using System.Text.Json.Serialization;

namespace EZRadiusCentral.Shared.Models;

public class MintAppleProfileDownloadTokenRequest
{
    public MintAppleProfileDownloadTokenRequest(string profileId)
    {
        ProfileId = profileId;
    }

    [JsonPropertyName("ProfileId")]
    public string ProfileId { get; set; }
}
