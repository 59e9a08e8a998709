/*
 * Builds domain rows whose constructor normalizes the DNS name and domain SID through two public
 * static helpers, which callers can also use on lookup values.
 */
using System;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace eldetra.Shared.Models{
    /// <summary>
    /// Domain row under a realm key: one DNS name and domain SID for the
    /// RealmKeyID under TenantID. DnsName is stored trimmed and lowercased,
    /// DomainSID trimmed and uppercased.
    /// </summary>
    public class DBDeviceEnrollmentRealmKeyDomain
    {
        /// <summary>
        /// The MaxLength limits apply only under DataAnnotations validation and never truncate on
        /// assignment.
        /// </summary>
        [MaxLength(40)]
        public string TenantID { get; set; } = string.Empty;

        [MaxLength(40)]
        public string RealmKeyID { get; set; } = string.Empty;

        /// <summary>
        /// The setters do not normalize; only the constructor does, so values that are set directly
        /// or deserialized are stored exactly as given.
        /// </summary>
        [MaxLength(255)]
        public string DnsName { get; set; } = string.Empty;

        [MaxLength(64)]
        public string DomainSID { get; set; } = string.Empty;

        public DBDeviceEnrollmentRealmKeyDomain(){
        }

        public DBDeviceEnrollmentRealmKeyDomain(
            string tenantID,
            string realmKeyID,
            string dnsName,
            string domainSID,
            bool isTrustedForest
        )
        {
            this.TenantID = tenantID;
            this.RealmKeyID = realmKeyID;
            this.DnsName = NormalizeDnsName(dnsName);
            this.DomainSID = NormalizeDomainSID(domainSID);
            this.IsTrustedForest = isTrustedForest;
        }

        /// <summary>
        /// Example: " Corp.Example.COM " becomes "corp.example.com", and null becomes empty.
        /// </summary>
        public static string NormalizeDnsName(string dnsName){
            return (dnsName ?? string.Empty).Trim().ToLowerInvariant();
        }

        /// <summary>
        /// Example: " s-1-5-21-1-2-3 " becomes "S-1-5-21-1-2-3", and null becomes empty.
        /// </summary>
        public static string NormalizeDomainSID(string domainSID){
            return (domainSID ?? string.Empty).Trim().ToUpperInvariant();
        }

        public bool IsTrustedForest {
            get;
            set;
        }
    }
}
