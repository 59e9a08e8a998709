/*
 * Holds the RADIUS and vendor attribute names with the rules for each one. The rules say which
 * attributes may appear in an accept reply, which may come from a request, how often each may
 * occur, what type its value has, and which value list applies to enum types. Every table is keyed
 * by the string constants at the bottom. Changing a constant's text therefore changes the matching
 * key in all tables at once, and any stored data using the old text stops matching.
 */
using System;
using System.Collections.Generic;

namespace EZRadiusCentral.Shared.Models;

public static class AttributeNames
{
    /// <summary>
    /// Attributes allowed in an accept reply. Lookups use the default string comparer, which is
    /// case-sensitive, so "filter-id" is not found even though "Filter-Id" is.
    /// </summary>
    public readonly static HashSet<string> AttributeInAccept = new HashSet<string>(
        new[]
        {
            AttributeNames.FilterId,
            AttributeNames.TunnelType,
            AttributeNames.TunnelMediumType,
            AttributeNames.CiscoAVPair,
            AttributeNames.ArubaUserRole,
            AttributeNames.TunnelPrivateGroupID,
            AttributeNames.Class
        });

    /// <summary>
    /// Attributes that may come from the request. Tunnel-Type and Tunnel-Medium-Type are in this
    /// set and in AttributeInAccept; the other five appear only here.
    /// </summary>
    public readonly static HashSet<string> AttributeInRequest = new HashSet<string>(
        new[]
        {
            AttributeNames.NasIpAddress,
            AttributeNames.CalledStationId,
            AttributeNames.CallingStationId,
            AttributeNames.NasIdentifier,
            AttributeNames.NasPortType,
            AttributeNames.TunnelType,
            AttributeNames.TunnelMediumType,
        });

    /// <summary>
    /// Each of the twelve constants has exactly one entry here. A new attribute needs an entry in
    /// this table and in AttributeDataTypes, or an indexer lookup throws KeyNotFoundException. The
    /// initializer calls Add, so a duplicate key throws during type initialization and makes the
    /// whole class unusable.
    /// </summary>
    public readonly static Dictionary<string, AttributeQuantity> AttributeQuantities =
        new Dictionary<string, AttributeQuantity>()
        {
            {AttributeNames.NasIpAddress, AttributeQuantity.ZeroOrOne},
            {AttributeNames.FilterId, AttributeQuantity.ZeroOrMore},
            {AttributeNames.CalledStationId, AttributeQuantity.ZeroOrOne},
            {AttributeNames.CallingStationId, AttributeQuantity.ZeroOrOne},
            {AttributeNames.NasIdentifier, AttributeQuantity.ZeroOrOne},
            {AttributeNames.NasPortType, AttributeQuantity.ZeroOrOne},
            {AttributeNames.TunnelType, AttributeQuantity.ZeroOrMore},
            {AttributeNames.TunnelMediumType, AttributeQuantity.ZeroOrMore},
            {AttributeNames.CiscoAVPair, AttributeQuantity.ZeroOrMore},
            {AttributeNames.ArubaUserRole, AttributeQuantity.ZeroOrMore},
            {AttributeNames.TunnelPrivateGroupID, AttributeQuantity.ZeroOrOne},
            {AttributeNames.Class, AttributeQuantity.ZeroOrOne}
        };

    /// <summary>
    /// The three attributes typed Enum are exactly the three keys of EnumAttribute. A new
    /// Enum-typed attribute needs a matching value list there.
    /// </summary>
    public readonly static Dictionary<string, AttributeDataType> AttributeDataTypes =
        new Dictionary<string, AttributeDataType>()
        {
            {AttributeNames.NasIpAddress, AttributeDataType.IpAddress},
            {AttributeNames.FilterId, AttributeDataType.Text},
            {AttributeNames.CalledStationId, AttributeDataType.Text},
            {AttributeNames.CallingStationId, AttributeDataType.Text},
            {AttributeNames.NasIdentifier, AttributeDataType.Text},
            {AttributeNames.NasPortType, AttributeDataType.Enum},
            {AttributeNames.TunnelType, AttributeDataType.Enum},
            {AttributeNames.TunnelMediumType, AttributeDataType.Enum},
            {AttributeNames.CiscoAVPair, AttributeDataType.Text},
            {AttributeNames.ArubaUserRole, AttributeDataType.Text},
            {AttributeNames.TunnelPrivateGroupID, AttributeDataType.Text},
            {AttributeNames.Class, AttributeDataType.Text}
        };

    /// <summary>
    /// Maps each Enum-typed attribute to its allowed values, which come from AttributeEnums. Text
    /// and IpAddress attributes have no entry.
    /// </summary>
    public readonly static Dictionary<string, List<string>> EnumAttribute =
        new Dictionary<string, List<string>>()
        {
            {AttributeNames.NasPortType, AttributeEnums.NasPortType.Values},
            {AttributeNames.TunnelType, AttributeEnums.TunnelType.Values},
            {AttributeNames.TunnelMediumType, AttributeEnums.TunnelMediumType.Values}
        };
    #region RADIUS and vendor attribute names

    /// <summary>
    /// The constants mix spaced forms ("NAS IP Address") with hyphenated ones ("Filter-Id"). The
    /// tables match only the exact text.
    /// </summary>
    public const string NasIpAddress = "NAS IP Address";

    public const string FilterId = "Filter-Id";

    public const string CalledStationId = "Called-Station-ID";
    public const string CallingStationId = "Calling-Station-ID";

    public const string NasIdentifier = "NAS Identifier";
    public const string NasPortType = "NAS Port Type";

    public const string TunnelType = "Tunnel-Type";
    public const string TunnelMediumType = "Tunnel-Medium-Type";
    public const string TunnelPrivateGroupID = "Tunnel-Private-Group-ID";
    public const string Class = "Class";
    public const string CiscoAVPair = "Cisco-AVPair";
    public const string ArubaUserRole = "Aruba-User-Role";

    #endregion
}
