/*
 * Checks a domain's ACL entries against the user's ID and group IDs and reports whether any entry
 * grants an Owner or a requester role; a null list gives false.
 */
using eldetra.Shared.Models;

namespace eldetra.Shared.Services;
public static class DomainAclService
{
  public static bool UserIsDomainOwner(List<DBDomainsACLs> acls, List<string> userIDAndGroups)
  {
    if (acls == null || userIDAndGroups == null)
    {
      return false;
    }

    return acls.Any(i => i.ACLTYPE == "Owner" && userIDAndGroups.Contains(i.ObjectId));

  }

  public static bool UserIsDomainRequester(List<DBDomainsACLs> acls, List<string> userIDAndGroups, bool includeRequesterOnly)
  {
    if (acls == null || userIDAndGroups == null)
    {
      return false;
    }

    // Entries of type "Requester Only" count only when includeRequesterOnly is true.
    return acls.Any(i =>
      userIDAndGroups.Contains(i.ObjectId)
      && (i.ACLTYPE == "Requester" || (includeRequesterOnly && i.ACLTYPE == "Requester Only")));

  }

}
