/*
 * Copies the packaged qurandb.db into the app data folder. Any copy already there is overwritten,
 * because FileMode.Create truncates an existing file.
 */
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;

namespace Al_Bratanor_Nashr.Helpers.Classes
{
    /// <summary>
    /// Helper for database.
    /// </summary>
    public static class DatabaseHelper
    {
        /// <summary>
        /// Copy the database from Raw to AppData.
        /// </summary>
        public static async Task CopyDatabaseAsync()
        {
            using var stream = await FileSystem.OpenAppPackageFileAsync("qurandb.db");

            var outputPath = Path.Combine(FileSystem.AppDataDirectory, "qurandb.db");
            using var fileStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write);
            stream.CopyTo(fileStream);
        }
    }
}
