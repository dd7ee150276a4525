/*
 * Contract for checking whether the running process has administrator rights.
 */
namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    interface IAdminHelper
    {
        bool IsRunningAsAdmin();
    }
}
