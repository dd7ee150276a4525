/*
 * Reports whether the current process holds the Windows built-in Administrator role by checking
 * the current user's Windows identity.
 */
using System.Security.Principal;
using Al_Bratanor_Nashr.Helpers.Interfaces;

namespace Al_Bratanor_Nashr.Helpers;

internal class AdminHelper : IAdminHelper
{
    #region Public Methods

    public bool IsRunningAsAdmin()
    {
        var identity = WindowsIdentity.GetCurrent();
        var principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }

    #endregion
}
