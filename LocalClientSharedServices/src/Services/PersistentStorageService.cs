/*
 * Reads, writes and deletes whole text files, returning a DotNext Result instead of letting
 * exceptions escape. Each method logs any exception with the file path and returns it as the
 * Result's error.
 */
using DotNext;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace LocalClientSharedServices.Services;

public class PersistentStorageService : IPersistentStorageService
{
    private readonly ILogger<PersistentStorageService> _logger;

    public PersistentStorageService(ILogger<PersistentStorageService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Replaces the whole file with data; success is reported as true and false is never returned.
    /// </summary>
    public async Task<Result<bool>> SaveAsync(string filePath, string data, CancellationToken cancellationToken = default)
    {
        try
        {
            // A file that already exists has its folder, and a bare file name's folder is the
            // current one. CreateDirectory leaves existing folders untouched.
            if (!File.Exists(filePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath))!);
            }
            await File.WriteAllTextAsync(filePath, data, cancellationToken);
            return true;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error saving data to file {FilePath}", filePath);
            return new Result<bool>(ex);
        }
    }

    /// <summary>
    /// A missing file yields a successful null rather than an error, so callers must tell "no data"
    /// apart from a failed read.
    /// </summary>
    public async Task<Result<string?>> LoadAsync(string filePath, CancellationToken cancellationToken = default)
    {
        try
        {
            if (!File.Exists(filePath))
            {
                // The cast gives the null a type, so the implicit conversion to Result<string?>
                // applies.
                return (string?)null;
            }
            return await File.ReadAllTextAsync(filePath, cancellationToken);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error loading data from file {FilePath}", filePath);
            return new Result<string?>(ex);
        }
    }

    /// <summary>
    /// Deleting a missing file still succeeds, so repeated calls return true.
    /// </summary>
    public Result<bool> Delete(string filePath)
    {
        try
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            return true;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error deleting data from file {FilePath}", filePath);
            return new Result<bool>(ex);
        }
    }

}
