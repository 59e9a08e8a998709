/*
 * Has no members, so System.Text.Json writes it as an empty object.
 */
namespace eldetra.Shared.Models;

public class CAInformationModel
{
}
