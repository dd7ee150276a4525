/*
 * Builds the app's single window from an injected main window: it gets a fresh MainPage, is sized
 * from the Quran page constants times one scale factor computed from the page height, and is
 * positioned at an offset derived from that scaled size.
 */
namespace Al_Bratanor_Nashr;
using Microsoft.Maui.Controls;

public partial class App : Application
{
    public NasherMainWindow MainWindow { get; set; }
    public App(NasherMainWindow mainWindow)
    {
        InitializeComponent();
        MainWindow = mainWindow;
    }
    protected override Window CreateWindow(IActivationState? activationState)
    {
        MainWindow.Page = new MainPage();

        // Both dimensions use this one factor, so the window keeps the width-to-height ratio of
        // the page constants.
        double scale = Helpers.Classes.ScaleHelper.CalculateScale(Data.Constants.ViewConstants.QURAN_PAGE_HEIGHT);

        MainWindow.Width = Data.Constants.ViewConstants.QURAN_PAGE_WIDTH * scale;
        MainWindow.Height = Data.Constants.ViewConstants.QURAN_PAGE_HEIGHT * scale;

        // The offset depends on the scaled size, so it must be computed after Width and Height are
        // set.
        var offset = Helpers.Classes.ScaleHelper.GetScreenCenterOffset(MainWindow.Width, MainWindow.Height);
        MainWindow.X = offset.X;
        MainWindow.Y = offset.Y;
        return MainWindow;
    }
}
