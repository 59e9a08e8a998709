/*
 * Checks that the attribute tables agree with each other. Every name allowed in accept or request
 * attributes needs a quantity and a data type, and enum-typed names need a non-empty value list. A
 * few known enum values are then spot-checked.
 */
using EZRadiusCentral.Shared.Models;

namespace Security.Tests.Part002;

public class AttributeNamesTests
{
    [Fact]
    public void EveryAttributeHasQuantityTypeAndEnumValues()
    {
        foreach (var name in AttributeNames.AttributeInAccept.Union(AttributeNames.AttributeInRequest))
        {
            Assert.True(AttributeNames.AttributeQuantities.ContainsKey(name), name);
            Assert.True(AttributeNames.AttributeDataTypes.TryGetValue(name, out var type), name);
            if (type == AttributeDataType.Enum)
            {
                Assert.NotEmpty(AttributeNames.EnumAttribute[name]);
            }
        }
        Assert.Contains("VLAN", AttributeNames.EnumAttribute[AttributeNames.TunnelType]);
        Assert.Contains("Wireless - IEEE 802.11", AttributeNames.EnumAttribute[AttributeNames.NasPortType]);
        Assert.Contains("802", AttributeNames.EnumAttribute[AttributeNames.TunnelMediumType]);
    }
}
