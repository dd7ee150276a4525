/*
 * Fills the shared modal shell with an About dialog: the localized About title, the application
 * title as the body, and an OK button. The button's data-bs-dismiss lets Bootstrap close the
 * dialog with no C# handler. The Id "About" makes the element reachable as "#About" for code that
 * shows modals by selector.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class AboutModal : ComponentBase
    {
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["About"].Value);
            builder.AddComponentParameter(2, "Id", "About");
            // Body and Footer are RenderFragment parameters of BaseModalComponent, and they run
            // later on that component's builder.
            builder.AddAttribute(3, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(4, "h5");
                body.AddContent(5, Locale["ApplicationTitle"].Value);
                body.CloseElement();
            }));
            builder.AddAttribute(6, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(7, "button");
                footer.AddAttribute(8, "type", "button");
                footer.AddAttribute(9, "class", "btn btn-primary");
                footer.AddAttribute(10, "data-bs-dismiss", "modal");
                footer.AddContent(11, Locale["Ok"].Value);
                footer.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
