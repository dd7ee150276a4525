using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Security.Principal;

class Program
{
    private const string APP_FOLDER = "Application"; // Folder where the app is stored
    private const string ZIP_FILE_NAME = "Nasher.zip"; // Zipped installer file
    private const string EXE_FILE_NAME = "Al-Bratanor-Nashr.exe"; // Main app executable
    private const string APP_NAME = "Al-Bratanor-Nashr"; // Application name
    private const string INSTALL_STATUS_NAME = "install_status.txt"; // Installation status file

    static void Main()
    {
        string appDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, APP_FOLDER);
        string zipPath = Path.Combine(appDirectory, ZIP_FILE_NAME); // e.g., "Nasher.zip"
        string statusPath = Path.Combine(appDirectory, INSTALL_STATUS_NAME); // Installation status file
        string exePath = Path.Combine(appDirectory, EXE_FILE_NAME); // e.g., "Al-Bratanor-Nashr.exe"
        bool isUninstalled = false;

        if (!Directory.Exists(appDirectory))
        {
            return;
        }

        if (File.Exists(statusPath))
        {
            string status = File.ReadAllText(statusPath);
            if (status == "uninstalled")
            {
                isUninstalled = true;
            }
        }
        // Write "uninstalled" to the status file if it doesn't exist
        else
        {
            try
            {
                File.WriteAllText(statusPath, "uninstalled");
            }
            catch (UnauthorizedAccessException)
            {
                // A protected folder: the run with admin rights below writes the status
            }
            isUninstalled = true;
        }          
        
        

        // Check if extraction is needed (fresh install or "uninstalled" status)
        bool needsExtraction = isUninstalled;

        if (needsExtraction && File.Exists(zipPath))
        {
            // Check for admin rights
            if (!IsRunningAsAdmin())
            {
                // Restart with admin rights
                RestartAsAdmin();
                return;
            }

            // Clear the application folder before extraction
            foreach (string file in Directory.GetFiles(appDirectory))
            {
                if (Path.GetFileName(file) != ZIP_FILE_NAME && Path.GetFileName(file) != INSTALL_STATUS_NAME)
                {
                    File.Delete(file);
                }
            }
            foreach (string dir in Directory.GetDirectories(appDirectory))
            {
                Directory.Delete(dir, true);
            }

            // Log extraction
            Console.WriteLine($"Extracting {APP_NAME}...");

            // Extract the zipped installer
            try
            {
                ZipFile.ExtractToDirectory(zipPath, appDirectory, true);
                File.WriteAllText(statusPath, "installed");
                Console.WriteLine("Extraction complete.");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error extracting file: {ex.Message}");
                return;
            }
        }

        // Ensure the main app executable exists
        if (File.Exists(exePath))
        {
            // Launch the main app
            Console.WriteLine($"Launching {APP_NAME}...");
            Process.Start(new ProcessStartInfo
            {
                FileName = exePath, // e.g., "Al-Bratanor-Nashr.exe"
                UseShellExecute = true,
                WorkingDirectory = appDirectory
            });
        }
        else
        {
            Console.WriteLine($"Error: {EXE_FILE_NAME} not found!");
        }
    }

    // Check if the process is running with administrator privileges
    private static bool IsRunningAsAdmin()
    {
        using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
        {
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }

    // Restart the program with administrator privileges
    private static void RestartAsAdmin()
    {
        ProcessStartInfo processInfo = new ProcessStartInfo
        {
            FileName = Environment.ProcessPath, // Path to the current executable
            UseShellExecute = true,             // Required for elevation
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            Verb = "runas"                      // Request administrator privileges
        };

        try
        {
            Process.Start(processInfo);
        }
        catch (System.ComponentModel.Win32Exception)
        {
            // The elevation was declined, or no prompt for it could be shown
            Console.WriteLine($"Error: {APP_NAME} needs administrator rights to install.");
        }
        Environment.Exit(0); // Cleanly exit the non-admin process
    }
}
