/*
 * Holds the allowed names of three enum-typed RADIUS attributes, one nested class per attribute,
 * each with a static Values list built once, on first use of that class.
 */
using System.Collections.Generic;

namespace EZRadiusCentral.Shared.Models;

/// <summary>
/// Allowed values of the enum-typed RADIUS attributes (RFC 2865 §5.41, RFC 2868 §3.1 and §3.2, RFC 3580).
/// </summary>
public static class AttributeEnums
{
    public static class NasPortType
    {
        /// <summary>
        /// List.Contains compares these strings ordinally and with case, so "async" or "ethernet"
        /// is not found, only "Async" and "Ethernet".
        /// </summary>
        public static readonly List<string> Values = new List<string>
        {
            "Async", "Sync", "ISDN Sync", "ISDN Async V.120", "ISDN Async V.110", "Virtual", "PIAFS",
            "HDLC Clear Channel", "X.25", "X.75", "G.3 Fax", "SDSL", "ADSL-CAP", "ADSL-DMT", "IDSL",
            "Ethernet", "xDSL", "Cable", "Wireless - Other", "Wireless - IEEE 802.11"
        };
    }

    public static class TunnelType
    {
        /// <summary>
        /// IP-IP, MIN-IP-IP and IP-in-IP are three distinct entries, so none of them should be
        /// merged as a duplicate.
        /// </summary>
        public static readonly List<string> Values = new List<string>
        {
            "PPTP", "L2F", "L2TP", "ATMP", "VTP", "AH", "IP-IP", "MIN-IP-IP", "ESP", "GRE", "DVS",
            "IP-in-IP", "VLAN"
        };
    }

    public static class TunnelMediumType
    {
        public static readonly List<string> Values = new List<string>
        {
            "IPv4", "IPv6", "NSAP", "HDLC", "BBN 1822", "802", "E.163", "E.164", "F.69", "X.121",
            "IPX", "Appletalk", "Decnet IV", "Banyan Vines", "E.164 with NSAP format subaddress"
        };
    }
}
