using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>A certificate signing request: the subject text sent with it and its DER bytes.</summary>
public class CSRInfoModel
{
    [JsonPropertyName("SubjectName")]
    public string SubjectName { get; set; } = string.Empty;
    [JsonPropertyName("CSRBytes")]
    public byte[] CSRBytes { get; set; } = [];
}
