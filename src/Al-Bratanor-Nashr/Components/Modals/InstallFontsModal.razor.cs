/*
 * Shows a modal telling the user that required font files must be installed, in Arabic when the
 * current culture name starts with "ar" and in English otherwise. The Go button first runs the
 * parent's InstallFontsAction, then asks JavaScript to hide the modal, and finally tries to quit
 * the app. Cancel only dismisses the modal through Bootstrap's data-bs-dismiss attribute. The
 * modal Id "InstallFonts" must match the "#InstallFonts" selector used when hiding it.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Globalization;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class InstallFontsModal : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; } = null!;
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;
        /// <summary>
        /// Runs before the modal closes and the app quits; when it is null, the Go button still
        /// hides the modal and quits.
        /// </summary>
        [Parameter]
        public Action? InstallFontsAction { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants so the renderer can diff this tree between
            // renders; they must stay unique and unchanged within this method.
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["InstallFonts"].Value);
            builder.AddComponentParameter(2, "Id", "InstallFonts");
            builder.AddAttribute(3, "Body", (RenderFragment)(body =>
            {
                // The culture is read at each render, so "ar-SA" or "ar" picks the Arabic text
                // while "en-US" or "fr-FR" picks the English text.
                if (CultureInfo.CurrentCulture.Name.StartsWith("ar"))
                {
                    body.AddMarkupContent(4, "<div>\r\n            بعض ملفات الخطوط المطلوبة يجب تثبيتها على النظام.<br>\r\n            سيتم فتح مجلد يحتوي على هذه الخطوط — يرجى تثبيتها باستخدام تطبيق الخطوط (Font Book).<br>\r\n            سيتم إغلاق التطبيق الآن، وبعد تثبيت الخطوط يرجى إعادة تشغيل التطبيق.\r\n            </div>");
                }
                else
                {
                    body.AddMarkupContent(5, "<div>\r\n                Some required font files need to be installed on your system.<br>\r\n                A folder containing these fonts has been opened — please install it using Font Book.<br>\r\n                The application will now close. After installing the fonts, please restart the application.\r\n            </div>");
                }
            }));
            builder.AddAttribute(6, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(7, "button");
                footer.AddAttribute(8, "type", "button");
                footer.AddAttribute(9, "class", "btn btn-primary");
                footer.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InstallFonts));
                footer.AddContent(11, Locale["Go"].Value);
                footer.CloseElement();
                footer.AddMarkupContent(12, "\r\n        ");
                footer.OpenElement(13, "button");
                footer.AddAttribute(14, "type", "button");
                footer.AddAttribute(15, "class", "btn btn-secondary");
                footer.AddAttribute(16, "data-bs-dismiss", "modal");
                footer.AddContent(17, Locale["Cancel"].Value);
                footer.CloseElement();
            }));
            builder.CloseComponent();
        }

        private async Task InstallFonts()
        {
            InstallFontsAction?.Invoke();

            await JS.InvokeVoidAsync("hideBootStrapModal", "#InstallFonts");

            // Close Maui app.
            try
            {
                // When Application.Current is null nothing is called, and any exception thrown by
                // Quit is swallowed so the handler still completes.
                Application.Current?.Quit();
            }
            catch
            { }
        }
    }
}
