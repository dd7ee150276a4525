/*
 * Copies the built launcher into a fresh temporary folder beside an Application folder, runs it
 * with dotnet and checks its output and the files it leaves. Test zips hold a small shell script
 * named as the app, which writes started.txt when run, plus a database file. The tests cover a
 * first run that extracts the zip, a first run by an unprivileged user, a later run once
 * installed, and a run with no Application folder.
 */
using System.Diagnostics;
using System.IO.Compression;
using Xunit;

namespace Tests;

/// <summary>Runs the launcher's build beside an Application folder, as it is installed.</summary>
public class LauncherTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty root.
    /// </summary>
    readonly string _root = Directory.CreateTempSubdirectory("nasher-launcher-").FullName;

    string Application => Path.Combine(_root, "Application");

    /// <summary>Without administrator rights, the launcher runs as the unprivileged user nobody.</summary>
    string RunLauncher(bool withoutAdminRights = false)
    {
        // Copied into the root so the launcher sits beside the Application folder, as it does once
        // installed.
        foreach (var file in new[] { "Launcher.dll", "Launcher.runtimeconfig.json", "Launcher.deps.json" })
            File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(_root, file), true);
        // setpriv runs the launcher as uid and gid 65534 with no extra groups.
        var start = withoutAdminRights
            ? new ProcessStartInfo("setpriv", ["--reuid=65534", "--regid=65534", "--clear-groups", "dotnet", Path.Combine(_root, "Launcher.dll")])
            : new ProcessStartInfo("dotnet", Path.Combine(_root, "Launcher.dll"));
        start.RedirectStandardOutput = true;
        using var launcher = Process.Start(start)!;
        // Standard output is read to the end before waiting, so a full pipe cannot block the
        // launcher.
        var output = launcher.StandardOutput.ReadToEnd();
        launcher.WaitForExit();
        return output;
    }

    /// <summary>An executable named as the app, that writes started.txt beside itself.</summary>
    static void AddApp(ZipArchive zip)
    {
        var entry = zip.CreateEntry("Al-Bratanor-Nashr.exe");
        // The high 16 bits of a zip entry's external attributes hold a Unix file mode; this one
        // marks a regular executable file so the extracted script can run.
        entry.ExternalAttributes = 0x81ED << 16;
        using (var writer = new StreamWriter(entry.Open()))
            writer.Write("#!/bin/sh\necho started > \"$(dirname \"$0\")/started.txt\"\n");
        using (var writer = new StreamWriter(zip.CreateEntry("data/qurandb.db").Open()))
            writer.Write("db");
    }

    bool Started()
    {
        var started = Path.Combine(Application, "started.txt");
        // The app starts separately from the launcher, so this polls up to 50 times at 100 ms,
        // about five seconds, for its marker file.
        for (var i = 0; i < 50 && !File.Exists(started); i++)
            Thread.Sleep(100);
        return File.Exists(started);
    }

    [Fact]
    public void FirstRun_ClearsTheFolderExtractsMarksInstalledAndStartsTheApp()
    {
        Directory.CreateDirectory(Path.Combine(Application, "old"));
        File.WriteAllText(Path.Combine(Application, "old.txt"), "old");
        using (var zip = ZipFile.Open(Path.Combine(Application, "Nasher.zip"), ZipArchiveMode.Create))
            AddApp(zip);

        var output = RunLauncher();

        Assert.Contains("Extraction complete.", output);
        Assert.Equal("installed", File.ReadAllText(Path.Combine(Application, "install_status.txt")));
        Assert.False(File.Exists(Path.Combine(Application, "old.txt")));
        Assert.False(Directory.Exists(Path.Combine(Application, "old")));
        // The zip is kept after extraction, while the old file and folder are removed.
        Assert.True(File.Exists(Path.Combine(Application, "Nasher.zip")));
        Assert.Equal("db", File.ReadAllText(Path.Combine(Application, "data", "qurandb.db")));
        Assert.True(Started());
    }

    [Fact]
    public void FirstRunWithoutAdminRights_InAProtectedFolder_ReportsTheRightsNeededAndChangesNothing()
    {
        Directory.CreateDirectory(Application);
        using (var zip = ZipFile.Open(Path.Combine(Application, "Nasher.zip"), ZipArchiveMode.Create))
            AddApp(zip);
        // The root is writable only by its owner and Application by nobody, so the unprivileged
        // user cannot change either.
        File.SetUnixFileMode(_root, (UnixFileMode)0b111_101_101);
        File.SetUnixFileMode(Application, (UnixFileMode)0b101_101_101);

        Assert.Equal("Error: Al-Bratanor-Nashr needs administrator rights to install.\n", RunLauncher(withoutAdminRights: true));
        // Only the zip may remain, so nothing was extracted or marked installed.
        Assert.Equal(["Nasher.zip"], Directory.GetFiles(Application).Select(Path.GetFileName));
    }

    [Fact]
    public void LaterRun_OnlyStartsTheAppOrReportsItMissing()
    {
        Directory.CreateDirectory(Application);
        File.WriteAllText(Path.Combine(Application, "install_status.txt"), "installed");
        // Not a valid zip; once the status file says installed, the launcher must not read it.
        File.WriteAllText(Path.Combine(Application, "Nasher.zip"), "not read");
        Assert.Equal("Error: Al-Bratanor-Nashr.exe not found!\n", RunLauncher());

        using (var zip = ZipFile.Open(Path.Combine(_root, "app.zip"), ZipArchiveMode.Create))
            AddApp(zip);
        ZipFile.ExtractToDirectory(Path.Combine(_root, "app.zip"), Application);
        Assert.Equal("Launching Al-Bratanor-Nashr...\n", RunLauncher());
        Assert.True(Started());
    }

    [Fact]
    public void NoApplicationFolder_DoesNothing()
    {
        // With no Application folder there is no output, and no folder is created.
        Assert.Equal("", RunLauncher());
        Assert.False(Directory.Exists(Application));
    }
}
