/*
 * Stand-in for the Windows App SDK namespaces that the program names only in using lines
 * (Microsoft.UI.Windowing, WinRT.Interop): one empty type each, so the namespaces exist.
 */
namespace Microsoft.UI.Windowing
{
    public sealed class AppWindow
    {
    }
}

namespace WinRT.Interop
{
    public static class WindowNative
    {
    }
}
