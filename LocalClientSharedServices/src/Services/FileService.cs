/*
 * Resolves a file name to a path inside a per-user application folder for the current OS, creating
 * that folder when needed. A name that already contains the platform's separator is treated as a
 * full path and returned unchanged, and nothing is created. Windows uses the ApplicationData
 * folder, macOS uses Library under the user profile, and any other OS uses ApplicationData through
 * Path.Combine.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LocalClientSharedServices.Models;

namespace LocalClientSharedServices.Services;

public static class FileService
{
    public static string CreateFilePath(string fileName, string folder)
    {
        var filePath = "";
        if (OSService.GetOSName().Equals(LocalAppConstants.WINDOWS))
        {
            if (fileName.Contains("\\"))
            {
                return fileName;
            }
            filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + folder;
            Directory.CreateDirectory(filePath);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                filePath += "\\" + fileName;
            }
        }
        else if (OSService.GetOSName().Equals(LocalAppConstants.MAC))
        {
            if (fileName.Contains("/"))
            {
                return fileName;
            }
            filePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/Library/" + folder;
            Directory.CreateDirectory(filePath);
            // Unlike the other branches, this appends the name even when it is blank, so an empty
            // name yields the folder path with a trailing '/'.
            filePath += "/" + fileName;
        }
        else
        {
            if (fileName.Contains("/"))
            {
                return fileName;
            }
            // Leading separators are trimmed because Path.Combine drops the base when the second
            // part is rooted; "/app" would otherwise replace the ApplicationData path.
            filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), folder.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            Directory.CreateDirectory(filePath);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                filePath = Path.Combine(filePath, fileName);
            }

        }
        return filePath;
    }
}
