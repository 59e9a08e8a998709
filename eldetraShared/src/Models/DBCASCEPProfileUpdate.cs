/*
 * Groups the profile changes from one update into lists of new, removed and modified
 * SelfServiceProfileModel entries.
 */
using SSHManWeb.Shared.Models;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class DBCASCEPProfileUpdate
    {
        [JsonPropertyName("NewProfiles")]
        public List<SelfServiceProfileModel> NewProfiles { get; set; } = new List<SelfServiceProfileModel>();
        [JsonPropertyName("RemovedProfiles")]
        public List<SelfServiceProfileModel> RemovedProfiles { get; set; } = new List<SelfServiceProfileModel>();
        [JsonPropertyName("ModifiedProfiles")]
        public List<SelfServiceProfileModel> ModifiedProfiles { get; set; } = new List<SelfServiceProfileModel>();
        public DBCASCEPProfileUpdate()
        {
        }
        public DBCASCEPProfileUpdate(List<SelfServiceProfileModel> newProfiles, List<SelfServiceProfileModel> removedProfiles, List<SelfServiceProfileModel> modifiedProfiles)
        {
            NewProfiles = newProfiles;
            RemovedProfiles = removedProfiles;
            ModifiedProfiles = modifiedProfiles;
        }
    }
}
