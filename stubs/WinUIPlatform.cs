/*
 * Stand-in for MAUI's Windows platform (the WinUI host that MAUI runs on; it exists only on
 * Windows). Application.Start and MauiWinUIApplication launch the program as WinUI does: register
 * the platform's Essentials, build the MauiApp, create the application's window and show the
 * BlazorWebView that is its page's content, with the window's title, size and position.
 */
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Microsoft.UI.Xaml;

namespace Microsoft.UI.Xaml
{
    public class ApplicationInitializationCallbackParams
    {
    }

    public class LaunchActivatedEventArgs
    {
    }

    public class Application
    {
        public static Application? Current { get; private set; }

        protected Application()
        {
            Current = this;
        }

        /// <summary>Creates the application through the callback and runs it until it ends.</summary>
        public static void Start(Action<ApplicationInitializationCallbackParams> callback)
        {
            callback(new ApplicationInitializationCallbackParams());
            Current?.OnLaunched(new LaunchActivatedEventArgs());
        }

        protected virtual void OnLaunched(LaunchActivatedEventArgs args)
        {
        }
    }
}

namespace Microsoft.Maui
{
    public abstract class MauiWinUIApplication : Microsoft.UI.Xaml.Application
    {
        protected abstract MauiApp CreateMauiApp();

        /// <summary>What WinUI's XAML compiler generates from WinUI/App.xaml, which declares no resources.</summary>
        protected void InitializeComponent()
        {
        }

        protected override void OnLaunched(LaunchActivatedEventArgs args)
        {
            Platform.LinuxPlatform.Register();
            var services = CreateMauiApp().Services;
            var application = services.GetRequiredService<IApplication>();
            var window = (Window)application.CreateWindow(new ActivationState(new MauiContext(services)));
            var webView = (BlazorWebView)((ContentPage)window.Page!).Content;
            using var host = new ChromiumWebViewHost(services, webView);
            ((Element)application).Handler = new Platform.TerminateHandler(host.Close);
            host.Show(window.Title, window.Width, window.Height, window.X, window.Y);
        }
    }
}
