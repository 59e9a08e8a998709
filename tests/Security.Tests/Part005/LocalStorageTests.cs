/*
 * Tests file persistence on the real file system. It covers PersistentStorageService saving,
 * loading and deleting under a fresh temporary folder, and FileService.CreateFilePath building
 * per-user paths. Each test removes its folder in finally.
 */
using LocalClientSharedServices.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Security.Tests.Part005;

public class LocalStorageTests
{
    [Fact]
    public async Task SavesLoadsAndDeletes()
    {
        var dir = Path.Combine(Path.GetTempPath(), "part005-" + Guid.NewGuid().ToString("N"));
        // The sub folder does not exist yet, so saving must create the missing parent directories.
        var file = Path.Combine(dir, "sub", "data.json");
        var store = new PersistentStorageService(NullLogger<PersistentStorageService>.Instance);
        try
        {
            // A missing file counts as success with a null value, not as a failure.
            var missing = await store.LoadAsync(file);
            Assert.True(missing.IsSuccessful);
            Assert.Null(missing.Value);
            Assert.True((await store.SaveAsync(file, "first")).Value);
            Assert.True((await store.SaveAsync(file, "second")).Value);
            Assert.Equal("second", (await store.LoadAsync(file)).Value);
            Assert.True(store.Delete(file).Value);
            Assert.False(File.Exists(file));
            // Deleting a file that is already gone still reports true.
            Assert.True(store.Delete(file).Value);
            // A token that is already cancelled makes the save fail.
            Assert.False((await store.SaveAsync(file, "x", new CancellationToken(true))).IsSuccessful);
            // A bare file name resolves against the working directory, and the unique folder name
            // keeps it from clashing with other files.
            var bare = Path.GetFileName(dir) + ".json";
            Assert.True((await store.SaveAsync(bare, "bare")).Value);
            Assert.True(store.Delete(bare).Value);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void CreatesPerUserPathsOnThisSystem()
    {
        var folder = "part005-" + Guid.NewGuid().ToString("N");
        var expectedDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), folder);
        try
        {
            // The leading slash on the folder is dropped, and the folder is placed under the
            // application data directory, which the call also creates.
            Assert.Equal(Path.Combine(expectedDir, "cache.dat"), FileService.CreateFilePath("cache.dat", "/" + folder));
            Assert.True(Directory.Exists(expectedDir));
            Assert.Equal(expectedDir, FileService.CreateFilePath("", folder));
            // A file name starting with a slash comes back unchanged, and the folder is ignored.
            Assert.Equal("/srv/app/cache.dat", FileService.CreateFilePath("/srv/app/cache.dat", folder));
        }
        finally
        {
            Directory.Delete(expectedDir, true);
        }
    }
}
