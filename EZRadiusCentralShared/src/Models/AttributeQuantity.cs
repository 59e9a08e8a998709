/*
 * How many times an attribute may appear: at most once, or any number.
 */
namespace EZRadiusCentral.Shared.Models;

public enum AttributeQuantity
{
    ZeroOrOne,
    ZeroOrMore
}
