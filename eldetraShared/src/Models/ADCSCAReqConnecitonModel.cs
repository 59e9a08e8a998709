using System.Text.Json.Serialization;

namespace eldetra.Shared.Models;

/// <summary>The connection of an ADCS CA: its name, the agent URL and the CA certificate.</summary>
public class ADCSCAReqConnecitonModel
{
    [JsonPropertyName("CAName")]
    public string CAName { get; set; } = string.Empty;
    [JsonPropertyName("AgentURL")]
    public string AgentURL { get; set; } = string.Empty;
    [JsonPropertyName("CACert")]
    public string CACert { get; set; } = string.Empty;
}
