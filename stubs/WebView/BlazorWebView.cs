/*
 * Stand-in for MAUI's BlazorWebView (Microsoft.AspNetCore.Components.WebView.Maui, which is not
 * served): the MAUI view with its host page and root components, AddMauiBlazorWebView, and the
 * XAML namespace mapping that lets MainPage.xaml name it. The web view itself is Chromium, as
 * WebView2 is on Windows: ChromiumWebViewHost serves the host page and the app's files through
 * Kestrel on 127.0.0.1, carries Blazor's IPC messages over a WebSocket (the page gets a script that
 * defines window.external.sendMessage/receiveMessage, as WebView2's host does) and opens the page
 * in a Chromium app window. The browser's path may be set with NASHER_BROWSER.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

[assembly: Microsoft.Maui.Controls.XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    public class BlazorWebView : Microsoft.Maui.Controls.View
    {
        public string? HostPage { get; set; }

        public ObservableCollection<RootComponent> RootComponents { get; } = [];
    }

    public class RootComponent
    {
        public string? Selector { get; set; }

        public Type? ComponentType { get; set; }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class BlazorWebViewServiceCollectionExtensions
    {
        /// <summary>
        /// This stub registers only the framework's Blazor web view services and returns the
        /// collection. MAUI's extension also registers the BlazorWebView handler and returns an
        /// IMauiBlazorWebViewBuilder.
        /// </summary>
        public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services) => services.AddBlazorWebView();
    }
}

namespace Microsoft.Maui
{
    /// <summary>Shows a BlazorWebView in a Chromium app window until the window closes or Close() is called.</summary>
    public sealed class ChromiumWebViewHost : IDisposable
    {
        const string IpcPath = "/_webview_ipc";

        readonly IServiceProvider _services;
        readonly BlazorWebView _webView;
        readonly TaskCompletionSource _closed = new(TaskCreationOptions.RunContinuationsAsynchronously);
        WebApplication? _server;
        Process? _browser;

        public ChromiumWebViewHost(IServiceProvider services, BlazorWebView webView)
        {
            _services = services;
            _webView = webView;
        }

        public void Show(string? title, double width, double height, double x, double y)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, 0));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            _server = builder.Build();
            _server.UseWebSockets();
            SocketWebViewManager? manager = null;
            _server.Run(context => context.Request.Path == IpcPath
                ? manager!.AcceptAsync(context)
                : manager!.ServeAsync(context, title));
            _server.StartAsync().GetAwaiter().GetResult();

            var baseUri = new Uri(_server.Urls.First() + "/");
            var hostPage = _webView.HostPage ?? "wwwroot/index.html";
            var contentFolder = Path.GetDirectoryName(hostPage) ?? "";
            manager = new SocketWebViewManager(_services, baseUri, new PhysicalFileProvider(Path.Combine(AppContext.BaseDirectory, contentFolder)),
                Path.GetRelativePath(contentFolder, hostPage), this, width, height, x, y);

            manager.Dispatcher.InvokeAsync(async () =>
            {
                foreach (var root in _webView.RootComponents)
                    await manager.AddRootComponentAsync(root.ComponentType!, root.Selector!, ParameterView.Empty);
            }).GetAwaiter().GetResult();
            manager.Navigate("/");
            _closed.Task.GetAwaiter().GetResult();
            manager.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>Closes the browser window; Show then returns.</summary>
        public void Close()
        {
            try
            {
                _browser?.Kill(entireProcessTree: true);
            }
            catch (InvalidOperationException)
            {
            }
            _closed.TrySetResult();
        }

        void StartBrowser(Uri uri, double width, double height, double x, double y)
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("NASHER_BROWSER") is { Length: > 0 } path ? path : "chromium");
            foreach (var argument in new[]
            {
                "--app=" + uri, $"--window-size={(int)width},{(int)height}", $"--window-position={(int)x},{(int)y}",
                "--user-data-dir=" + Path.Combine(FileSystem.CacheDirectory, "webview"),
                "--no-first-run", "--log-level=3", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--disable-quic",
            })
                start.ArgumentList.Add(argument);
            if (Environment.UserName == "root")
            {
                start.ArgumentList.Add("--no-sandbox");
                start.ArgumentList.Add("--test-type");
            }
            _browser = Process.Start(start)!;
            _browser.EnableRaisingEvents = true;
            _browser.Exited += (_, _) => _closed.TrySetResult();
        }

        public void Dispose()
        {
            Close();
            _server?.StopAsync().GetAwaiter().GetResult();
        }

        sealed class SocketWebViewManager(IServiceProvider services, Uri baseUri, IFileProvider files, string hostPage,
            ChromiumWebViewHost host, double width, double height, double x, double y)
            : WebViewManager(services, Microsoft.AspNetCore.Components.Dispatcher.CreateDefault(), baseUri, files, new JSComponentConfigurationStore(), hostPage)
        {
            readonly Channel<string> _outgoing = Channel.CreateUnbounded<string>(new UnboundedChannelOptions { SingleReader = true });

            protected override void NavigateCore(Uri absoluteUri)
            {
                // Only the first navigation does anything here: it opens the browser, and later
                // calls are ignored. WebView2's host navigates the view to each new address.
                if (host._browser == null)
                    host.StartBrowser(absoluteUri, width, height, x, y);
            }

            protected override void SendMessage(string message) => _outgoing.Writer.TryWrite(message);

            /// <summary>The page's IPC socket: one message at a time each way.</summary>
            public async Task AcceptAsync(HttpContext context)
            {
                using var socket = await context.WebSockets.AcceptWebSocketAsync();
                var sending = Task.Run(async () =>
                {
                    await foreach (var message in _outgoing.Reader.ReadAllAsync())
                        await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
                });
                var buffer = new byte[64 * 1024];
                var received = new MemoryStream();
                while (socket.State == WebSocketState.Open)
                {
                    var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    received.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        MessageReceived(baseUri, Encoding.UTF8.GetString(received.ToArray()));
                        received.SetLength(0);
                    }
                }
            }

            /// <summary>Serves the app's files without their query strings, and the host page for page paths; the host page gets the IPC script and the window's title.</summary>
            public async Task ServeAsync(HttpContext context, string? title)
            {
                var path = context.Request.Path.Value ?? "/";
                var url = new Uri(baseUri, path).ToString();
                if (!TryGetResponseContent(url, !Path.HasExtension(path), out var status, out _, out var content, out var headers))
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.StatusCode = status;
                foreach (var header in headers)
                    context.Response.Headers[header.Key] = header.Value;
                if (!headers.TryGetValue("Content-Type", out var type) || !type.StartsWith("text/html"))
                {
                    await content.CopyToAsync(context.Response.Body);
                    return;
                }
                var html = await new StreamReader(content).ReadToEndAsync();
                var script = "<script>(function(){var ws=new WebSocket('ws://'+location.host+'" + IpcPath + "'),queue=[],handlers=[];" +
                    "ws.onopen=function(){queue.forEach(function(m){ws.send(m);});queue=[];};" +
                    "ws.onmessage=function(e){handlers.forEach(function(h){h(e.data);});};" +
                    "window.external={sendMessage:function(m){ws.readyState===1?ws.send(m):queue.push(m);},receiveMessage:function(h){handlers.push(h);}};" +
                    "document.addEventListener('DOMContentLoaded',function(){document.title=" + JsonSerializer.Serialize(title ?? "") + ";});})();</script>";
                var index = html.IndexOf("<head>", StringComparison.OrdinalIgnoreCase);
                html = index < 0 ? script + html : html.Insert(index + "<head>".Length, script);
                context.Response.Headers.ContentLength = null;
                await context.Response.WriteAsync(html);
            }
        }
    }
}
