/*
 * Data types a RADIUS attribute value can take: text, IP address or enumerated.
 */
namespace EZRadiusCentral.Shared.Models;

public enum AttributeDataType
{
    Text,
    IpAddress,
    Enum
}
