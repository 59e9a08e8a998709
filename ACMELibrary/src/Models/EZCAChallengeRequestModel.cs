namespace ACMELibrary.Models
{
    /// <summary>
    /// A challenge update forwarded to the CA portal; its fields are defined by the portal.
    /// </summary>
    public class EZCAChallengeRequestModel
    {
    }
}
