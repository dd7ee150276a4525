/*
 * Holds the application window, initializes it, sets it up from a MauiAppBuilder and moves it to
 * x, y.
 */
using Microsoft.Maui.Hosting;

namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    public interface IWindowHelper
    {
        object ApplicationWindow { get; set; }
        void Init();
        void InitWindow(MauiAppBuilder builder);
        void MoveWindow(int x, int y);
    }
}
