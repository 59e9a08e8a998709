/*
 * A stored key/value setting, with the key as primary key and both strings limited to 256
 * characters. Keys lists the key names in use.
 */
using System.ComponentModel.DataAnnotations;

namespace EZRadiusCentral.Shared.Models;

public class ApplicationSetting
{
    [Key, Required, StringLength(256)] public required string Key { get; set; }

    [Required, StringLength(256)] public required string Value { get; set; }

    public static class Keys
    {
        public const string ServerCertificateLocation = "ServerCertificateLocation";
    }
}
