/*
 * Part of the stand-in for MAUI's Windows platform: the Linux implementations of the Essentials
 * that the program uses (on plain net10.0 MAUI's own throw NotImplementedInReferenceAssemblyException).
 * The file system keeps app data under the user's local data folder, the cache under the user's
 * cache folder and reads package files from the output folder; preferences are a JSON file in the
 * app data folder; the display is the X screen (libX11); the launcher is the desktop's opener
 * (xdg-open). Register() hands them to Essentials through its internal SetCurrent/SetDefault, as
 * MAUI's own platform code does from inside.
 */
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Platform
{
    public static class LinuxPlatform
    {
        public const string AppFolder = "Al-Bratanor-Nashr";

        public static void Register()
        {
            SetInternal(typeof(FileSystem), "SetCurrent", new LinuxFileSystem());
            SetInternal(typeof(Preferences), "SetDefault", new JsonPreferences());
            SetInternal(typeof(DeviceDisplay), "SetCurrent", new X11DeviceDisplay());
            SetInternal(typeof(Launcher), "SetDefault", new XdgLauncher());
            DispatcherProvider.SetCurrent(new InlineDispatcherProvider());
        }

        static void SetInternal(Type type, string method, object implementation) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
                .Invoke(null, [implementation]);
    }

    sealed class LinuxFileSystem : IFileSystem
    {
        public string CacheDirectory => Folder(Environment.GetEnvironmentVariable("XDG_CACHE_HOME") is { Length: > 0 } cache
            ? cache
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cache"));

        public string AppDataDirectory => Folder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));

        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));

        static string Folder(string parent) => Directory.CreateDirectory(Path.Combine(parent, LinuxPlatform.AppFolder)).FullName;
    }

    sealed class JsonPreferences : IPreferences
    {
        static readonly object Gate = new();

        static string FilePath(string? sharedName) =>
            Path.Combine(FileSystem.AppDataDirectory, (sharedName ?? "preferences") + ".json");

        static Dictionary<string, string> Load(string? sharedName)
        {
            var path = FilePath(sharedName);
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? []
                : [];
        }

        static void Change(string? sharedName, Action<Dictionary<string, string>> change)
        {
            lock (Gate)
            {
                var values = Load(sharedName);
                change(values);
                File.WriteAllText(FilePath(sharedName), JsonSerializer.Serialize(values));
            }
        }

        public bool ContainsKey(string key, string? sharedName = null)
        {
            lock (Gate)
                return Load(sharedName).ContainsKey(key);
        }

        public void Remove(string key, string? sharedName = null) => Change(sharedName, values => values.Remove(key));

        public void Clear(string? sharedName = null) => Change(sharedName, values => values.Clear());

        public void Set<T>(string key, T value, string? sharedName = null) => Change(sharedName, values =>
        {
            if (value is null)
                values.Remove(key);
            else
                values[key] = Convert.ToString(value, CultureInfo.InvariantCulture)!;
        });

        public T Get<T>(string key, T defaultValue, string? sharedName = null)
        {
            lock (Gate)
            {
                if (!Load(sharedName).TryGetValue(key, out var text))
                    return defaultValue;
                if (typeof(T) == typeof(DateTimeOffset))
                    return (T)(object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }

    sealed class X11DeviceDisplay : IDeviceDisplay
    {
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XDefaultScreen(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XDisplayWidth(IntPtr display, int screen);
        [DllImport("libX11.so.6")] static extern int XDisplayHeight(IntPtr display, int screen);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// This stub only stores KeepScreenOn. MAUI's keeps the display from sleeping while it is
        /// true.
        /// </summary>
        public bool KeepScreenOn { get; set; }

        DisplayInfo? _mainDisplayInfo;

        /// <summary>The X screen's size, read once (the X server may refuse a connection now and then, so it is tried a few times).</summary>
        public DisplayInfo MainDisplayInfo => _mainDisplayInfo ??= ReadDisplayInfo();

        static DisplayInfo ReadDisplayInfo()
        {
            for (var attempt = 0; attempt < 10; attempt++)
            {
                var display = XOpenDisplay(IntPtr.Zero);
                if (display == IntPtr.Zero)
                {
                    Thread.Sleep(50);
                    continue;
                }
                try
                {
                    var screen = XDefaultScreen(display);
                    // The density here is always 1 and the orientation always landscape, whatever
                    // the screen. MAUI reports the display's own values.
                    return new DisplayInfo(XDisplayWidth(display, screen), XDisplayHeight(display, screen), 1,
                        DisplayOrientation.Landscape, DisplayRotation.Rotation0);
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }
            throw new InvalidOperationException("No X display: set DISPLAY, or start the program under xvfb-run.");
        }

        /// <summary>
        /// The event never fires in this stub, unlike MAUI, which raises it when the display's size
        /// or orientation changes.
        /// </summary>
        public event EventHandler<DisplayInfoChangedEventArgs>? MainDisplayInfoChanged { add { } remove { } }
    }

    sealed class XdgLauncher : ILauncher
    {
        /// <summary>
        /// This always returns true here. MAUI's asks the platform whether any app can handle the
        /// URI.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri) => Open(uri.ToString());

        public Task<bool> OpenAsync(OpenFileRequest request) => Open(request.File!.FullPath);

        public Task<bool> TryOpenAsync(Uri uri) => Open(uri.ToString());

        static Task<bool> Open(string target)
        {
            var start = new ProcessStartInfo("xdg-open") { UseShellExecute = false };
            start.ArgumentList.Add(target);
            using var process = Process.Start(start);
            return Task.FromResult(process != null);
        }
    }

    sealed class InlineDispatcherProvider : IDispatcherProvider
    {
        static readonly InlineDispatcher Dispatcher = new();

        public IDispatcher GetForCurrentThread() => Dispatcher;
    }

    /// <summary>Runs dispatched work at once on the calling thread; delayed work and timers on the thread pool.</summary>
    sealed class InlineDispatcher : IDispatcher
    {
        /// <summary>
        /// This stub runs work inline on the caller's thread and never reports that dispatch is
        /// needed. MAUI's dispatcher queues work onto its own thread.
        /// </summary>
        public bool IsDispatchRequired => false;

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => action());
            return true;
        }

        public IDispatcherTimer CreateTimer() => new ThreadPoolTimer();
    }

    sealed class ThreadPoolTimer : IDispatcherTimer
    {
        Timer? _timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler? Tick;

        /// <summary>
        /// Tick is raised on a thread-pool thread here, while MAUI's dispatcher timer raises it on
        /// the dispatcher's thread.
        /// </summary>
        public void Start() => _timer ??= new Timer(_ =>
        {
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>The application's handler: Application.Quit() sends it the Terminate command.</summary>
    public sealed class TerminateHandler(Action terminate) : IElementHandler
    {
        public object? PlatformView => null;
        public IElement? VirtualView { get; private set; }
        public IMauiContext? MauiContext { get; private set; }

        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        public void DisconnectHandler() => VirtualView = null;

        public void Invoke(string command, object? args = null)
        {
            if (command == "Terminate")
                terminate();
        }
    }
}
