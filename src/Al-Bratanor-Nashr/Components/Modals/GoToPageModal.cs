/*
 * Asks for a page number in the shared modal with Id "GoToPage" and hands the typed text to
 * GoToPageAction. The field starts at CurrentPage and is kept in PageNumber while typing. The text
 * is sent only by the Go button, which then hides the modal through JavaScript. Cancel closes the
 * modal through Bootstrap without calling the action.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Linq.Expressions;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class GoToPageModal : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; } = null!;
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;
        [Parameter]
        public string? CurrentPage { get; set; }
        [Parameter]
        public Action<string>? GoToPageAction { get; set; }

        private string? PageNumber { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["GoToPage"].Value);
            builder.AddComponentParameter(2, "Id", "GoToPage");
            builder.AddAttribute(3, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(4, "label");
                body.AddAttribute(5, "class", "form-label");
                body.AddContent(6, Locale["EnterPageNumber"].Value);
                body.CloseElement();
                body.OpenComponent<InputText>(7);
                // InputText puts unmatched parameters such as autocomplete and class on its input
                // element.
                body.AddComponentParameter(8, "autocomplete", "off");
                body.AddComponentParameter(9, "class", "form-control");
                body.AddComponentParameter(10, "Value", PageNumber);
                body.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string?>(this, value => PageNumber = value));
                // InputText requires ValueExpression, which @bind-Value would otherwise supply;
                // without it the component throws.
                body.AddComponentParameter(12, "ValueExpression", (Expression<Func<string?>>)(() => PageNumber));
                body.CloseComponent();
            }));
            builder.AddAttribute(13, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(14, "button");
                footer.AddAttribute(15, "type", "button");
                footer.AddAttribute(16, "class", "btn btn-primary");
                footer.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToPage));
                footer.AddContent(18, Locale["Go"].Value);
                footer.CloseElement();
                footer.OpenElement(19, "button");
                footer.AddAttribute(20, "type", "button");
                footer.AddAttribute(21, "class", "btn btn-secondary");
                footer.AddAttribute(22, "data-bs-dismiss", "modal");
                footer.AddContent(23, Locale["Cancel"].Value);
                footer.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected override void OnParametersSet()
        {
            // Runs whenever the parent passes parameters again, so typed text is replaced. For
            // example, after typing "12" and cancelling, a parent re-render with CurrentPage "5"
            // shows "5" again.
            PageNumber = CurrentPage;
        }

        private async Task GoToPage()
        {
            // The text is passed unparsed, so "abc" reaches the action as it is, and null becomes
            // an empty string.
            GoToPageAction?.Invoke(PageNumber ?? "");
            await JS.InvokeVoidAsync("hideBootStrapModal", "#GoToPage");
        }
    }
}
