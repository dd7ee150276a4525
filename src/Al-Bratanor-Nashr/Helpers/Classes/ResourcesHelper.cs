namespace Al_Bratanor_Nashr.Helpers.Classes
{
    internal class ResourcesHelper
    {
        public static async Task OpenPdfFromResources(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                // Copy the PDF file into the cache

                using Stream fileStream = await FileSystem.Current.OpenAppPackageFileAsync(fileName); // Load the PDF file from resources
                string tempFile = Path.Combine(FileSystem.Current.CacheDirectory, fileName);

                using (FileStream outputStream = File.Create(tempFile))
                {
                    await fileStream.CopyToAsync(outputStream);
                }
                // Open the file using the Launcher

                await Launcher.Default.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(tempFile)
                });
            }

        }
    }
}
