/*
 * Window variant whose constructor, like the Windows one, sets a localized title and a
 * culture-based flow direction on itself and its title bar.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.Extensions.Localization;
using Window = Microsoft.Maui.Controls.Window;

namespace Al_Bratanor_Nashr
{
    public partial class NasherMainWindowMAC : Window
    {
        private readonly IStringLocalizer<NasherResources> _localizer;

        public NasherMainWindowMAC(IStringLocalizer<NasherResources> localizer)
        {
            InitializeComponent();
            _localizer = localizer;
            // The title comes from the same "ApplicationTitle" resource key that the Windows
            // window uses.
            Title = _localizer["ApplicationTitle"];

            // ضبط اتجاه النافذة والتيتل بر بحسب الثقافة
            var dir = System.Globalization.CultureInfo.CurrentCulture.Name.StartsWith("ar")
                      ? Microsoft.Maui.FlowDirection.RightToLeft
                      : Microsoft.Maui.FlowDirection.LeftToRight;
            // Any culture name starting with "ar" mirrors both the window and MainTitleBar
            // together.
            FlowDirection = MainTitleBar.FlowDirection = dir;
        }

    }
}
