using DotNext;
using LocalClientSharedServices.Models;

namespace LocalClientSharedServices.Services;

public interface IAuthenticationService
{
    /// <summary>
    /// Logs out the current user and clears session and login hints. Redirects the user to the logout page.
    /// </summary>
    /// <returns>Returns a task of string</returns>
    public Task<string> LogoutAsync();

    /// <summary>
    /// The objectId selects which account to log out.
    /// </summary>
    public Task<Result<bool>> LogoutAsync(string objectId);

    public Task<Result<TokenResponse>> GetTokenAsync(string[] scopes, bool silentOnly);

    /// <summary>
    /// When silentOnly is true, the token should come from the cache or a silent refresh, with no
    /// interactive prompt.
    /// </summary>
    public Task<Result<TokenResponse>> GetTokenAsync(string[] scopes, string objectId, bool silentOnly, CancellationToken ct = default);

    public Task<Result<TokenResponse>> GetNewTokenAsync(string[] scopes, CancellationToken ct = default);

    /// <summary>
    /// Returns a list of cached tokens.
    /// </summary>
    public Task<List<TokenResponse>> GetCachedTokensAsync()
    {
        return Task.FromResult(new List<TokenResponse>());
    }
    /// <summary>
    /// Clears all tokens from the cache.
    /// </summary>
    public Task ClearCacheAsync()
    {
        return Task.CompletedTask;
    }
}
