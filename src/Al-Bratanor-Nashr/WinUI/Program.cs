/*
 * The entry point that WinUI's XAML compiler generates for WinUI/App.xaml: it starts the WinUI
 * application, which builds the MAUI app.
 */
namespace Al_Bratanor_Nashr.WinUI
{
    public static class Program
    {
        [global::System.STAThread]
        static void Main(string[] args)
        {
            global::Microsoft.UI.Xaml.Application.Start(_ => new App());
        }
    }
}
