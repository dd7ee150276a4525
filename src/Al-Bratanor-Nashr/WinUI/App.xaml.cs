/*
 * Windows entry point of the app: the constructor loads the resources declared in App.xaml, and
 * the MAUI host later builds the app by calling MauiProgram.CreateMauiApp.
 */
namespace Al_Bratanor_Nashr.WinUI
{


/// <summary>
/// Provides application-specific behavior to supplement the default Application class.
/// </summary>
public partial class App : global::Microsoft.Maui.MauiWinUIApplication
{
    /// <summary>
    /// Initializes the singleton application object. This is the first line of authored code
    /// executed, and as such is the logical equivalent of main() or WinMain().
    /// </summary>
    public App()
    {
        this.InitializeComponent();
    }

    protected override global::Microsoft.Maui.Hosting.MauiApp CreateMauiApp() 
    {
        return MauiProgram.CreateMauiApp();
    }
}
}
