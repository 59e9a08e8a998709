/*
 * Contract for saving, loading and deleting string data by file path. Save and load are async and
 * cancellable, and Delete is synchronous.
 */
using DotNext;

namespace LocalClientSharedServices.Services
{
    public interface IPersistentStorageService
    {
        Task<Result<bool>> SaveAsync(string filePath, string data, CancellationToken cancellationToken = default);
        Task<Result<string>> LoadAsync(string filePath, CancellationToken cancellationToken = default);
        Result<bool> Delete(string filePath);
    }
}
