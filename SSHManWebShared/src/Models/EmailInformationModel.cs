/*
 * Declares no members, so it serializes as an empty JSON object.
 */
namespace SSHManWeb.Shared.Models;

public class EmailInformationModel
{
}
