/*
 * Main page code-behind; its constructor only loads the XAML-defined layout.
 */
using Al_Bratanor_Nashr.Components;

namespace Al_Bratanor_Nashr;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();
    }
}
