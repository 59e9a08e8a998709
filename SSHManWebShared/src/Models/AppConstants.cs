namespace SSHManWeb.Shared.Models;

public static class AppConstants
{
    /// <summary>The Azure regions by their programmatic names; the first is the default location.</summary>
    public static IReadOnlyList<string> AZUREREGIONS { get; } =
    [
        "eastus", "eastus2", "centralus", "northcentralus", "southcentralus", "westcentralus", "westus", "westus2", "westus3",
        "canadacentral", "canadaeast", "brazilsouth", "northeurope", "westeurope", "uksouth", "ukwest", "francecentral",
        "germanywestcentral", "switzerlandnorth", "norwayeast", "swedencentral", "polandcentral", "italynorth", "spaincentral",
        "uaenorth", "qatarcentral", "israelcentral", "southafricanorth", "centralindia", "southindia", "westindia",
        "eastasia", "southeastasia", "japaneast", "japanwest", "koreacentral", "koreasouth", "australiaeast",
        "australiasoutheast", "australiacentral", "newzealandnorth", "mexicocentral"
    ];

    /// <summary>
    /// The date after which Key Vault keys on HSM platform "1" can no longer be used; a key whose
    /// certificate outlives it must be replaced.
    /// </summary>
    public static readonly DateTimeOffset KeyVaultHsmPlatformOneRetirementDate = new(2027, 1, 1, 0, 0, 0, TimeSpan.Zero);
}
