/*
 * Contract to save a user's profile picture to a path, using a token.
 */
using DotNext;

namespace LocalClientSharedServices.Services
{
    public interface IAADGraphService
    {
        Task<Result<bool>> GetProfilePictureAsync(string token, string saveToPath);
    }
}
