/*
 * Stand-in for Windows' identity API (System.Security.Principal.WindowsIdentity, WindowsPrincipal,
 * WindowsBuiltInRole), compiled into the launcher; the framework's own throws off Windows. The
 * Administrator role is held by a privileged (root) process.
 */
using System.Runtime.InteropServices;

namespace System.Security.Principal
{
    public enum WindowsBuiltInRole
    {
        Administrator = 0x220,
        User = 0x221,
    }

    public sealed class WindowsIdentity : IDisposable
    {
        [DllImport("libc")] static extern uint geteuid();

        WindowsIdentity(uint userId) => UserId = userId;

        internal uint UserId { get; }

        public static WindowsIdentity GetCurrent() => new(geteuid());

        public void Dispose()
        {
        }
    }

    public class WindowsPrincipal
    {
        readonly WindowsIdentity _identity;

        public WindowsPrincipal(WindowsIdentity identity) => _identity = identity;

        public bool IsInRole(WindowsBuiltInRole role) => role == WindowsBuiltInRole.User || _identity.UserId == 0;
    }
}
