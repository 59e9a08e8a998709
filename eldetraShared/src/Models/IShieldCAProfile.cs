namespace eldetra.Shared.Models;

/// <summary>A Shield CA profile from which a CA is created.</summary>
public interface IShieldCAProfile
{
    string ProfileID { get; }
}
