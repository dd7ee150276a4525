/*
 * Base for the UI tests, which builds the program's MauiApp once for the whole run and gives each
 * test a bUnit context that falls back to those services. Data and cache folders point into a
 * temporary folder, and the desktop launcher is replaced by a recorder. Tests run one at a time,
 * so the constructor resets the shared static settings, language and current page before each
 * test.
 */
using System.Reflection;
using Al_Bratanor_Nashr;
using Al_Bratanor_Nashr.Components.Pages;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Resources.Languages;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Storage;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// Starts the program's code as the platform does (its Essentials registered, data and cache in a
/// temporary folder), once for all tests, and renders its components with bUnit over its services.
/// </summary>
public abstract class ProgramTest : BunitContext
{
    /// <summary>
    /// Lazy, so the app is built on first use; the XDG variables must be set before platform
    /// registration so data and cache land in the temporary folder.
    /// </summary>
    static readonly Lazy<MauiApp> App = new(() =>
    {
        var root = Directory.CreateTempSubdirectory("nasher-tests-").FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
        Environment.SetEnvironmentVariable("XDG_CACHE_HOME", Path.Combine(root, "cache"));
        LinuxPlatform.Register();
        // Uses reflection to call the non-public static SetDefault on Launcher, making the
        // recorder the default launcher.
        typeof(Launcher).GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [Opened]);
        return MauiProgram.CreateMauiApp();
    });

    /// <summary>What the program asked the desktop to open, instead of opening it.</summary>
    protected static readonly RecordingLauncher Opened = new();

    protected static IServiceProvider ProgramServices => App.Value.Services;

    protected IStringLocalizer<NasherResources> Locale => ProgramServices.GetRequiredService<IStringLocalizer<NasherResources>>();

    protected ProgramTest()
    {
        // Loose mode lets JavaScript calls without a setup return defaults while still recording
        // them for JSCalled.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // Services not registered in bUnit are resolved from the program's own provider.
        Services.AddFallbackServiceProvider(ProgramServices);
        // Preferences and static helpers outlive a test, so they are cleared and reloaded here,
        // with Arabic and page 1 as the starting state.
        Preferences.Clear();
        SettingsHelper.LoadSettings();
        LanguageHelper.SetCurrentLanguage("ar-SA");
        PageNumberCalculator.CurrentPage = "1";
    }

    /// <summary>Home after its fonts have loaded.</summary>
    protected IRenderedComponent<Home> RenderHome()
    {
        var home = Render<Home>();
        home.WaitForElement("#page_container", TimeSpan.FromSeconds(5));
        return home;
    }

    /// <summary>
    /// True when any recorded call to the identifier had this first argument.
    /// </summary>
    protected bool JSCalled(string identifier, string argument) =>
        JSInterop.Invocations[identifier].Any(invocation => Equals(invocation.Arguments[0], argument));

    /// <summary>
    /// Reloads settings, applies the change and saves them, so a test can start from changed
    /// preferences.
    /// </summary>
    protected static void SaveSettings(Action<Al_Bratanor_Nashr.ViewModels.SettingsViewModel> change)
    {
        SettingsHelper.LoadSettings();
        change(SettingsHelper.Settings!);
        SettingsHelper.SaveSettings();
    }

    /// <summary>
    /// Records each URI or file path it is asked to open and reports success without opening
    /// anything.
    /// </summary>
    public sealed class RecordingLauncher : ILauncher
    {
        public List<string> Targets { get; } = [];

        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public Task<bool> OpenAsync(Uri uri) => Record(uri.ToString());
        public Task<bool> OpenAsync(OpenFileRequest request) => Record(request.File!.FullPath);
        public Task<bool> TryOpenAsync(Uri uri) => Record(uri.ToString());

        Task<bool> Record(string target)
        {
            Targets.Add(target);
            return Task.FromResult(true);
        }
    }
}
