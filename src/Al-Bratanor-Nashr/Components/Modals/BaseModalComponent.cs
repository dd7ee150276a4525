/*
 * A shared Bootstrap modal shell that the dialog components fill through parameters: Id names the
 * element, Title fills the header, and Body and Footer supply the content. It only renders markup;
 * opening and closing happen in Bootstrap, through data-bs-dismiss buttons or JavaScript calls
 * that other components make on "#" plus the Id. When both IsGrid and IsList are set, the header
 * also gets a pair of view toggle buttons that call GridClicked and ListClicked.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class BaseModalComponent : ComponentBase
    {
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;
        [Parameter]
        public string? Id { get; set; }
        [Parameter]
        public string? Title { get; set; }
        [Parameter]
        public RenderFragment? Body { get; set; }
        [Parameter]
        public RenderFragment? Footer { get; set; }
        [Parameter]
        public bool NoPadding { get; set; }
        [Parameter]
        public bool? IsGrid { get; set; }
        [Parameter]
        public bool? IsList { get; set; }
        [Parameter]
        public Action? GridClicked { get; set; }
        [Parameter]
        public Action? ListClicked { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade");
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "tabindex", "-1");
            // Pairs with the title's id below, so with Id "About" both read "AboutLabel".
            builder.AddAttribute(4, "aria-labelledby", Id + "Label");
            builder.AddAttribute(5, "aria-hidden", "true");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "modal-dialog modal-dialog-centered modal-dialog-scrollable");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "modal-content");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-header");
            builder.OpenElement(12, "h5");
            builder.AddAttribute(13, "class", "modal-title");
            builder.AddAttribute(14, "id", Id + "Label");
            builder.AddContent(15, Title);
            builder.CloseElement();
            // Both must be non-null; with only one of them set, no toggle appears.
            if (IsGrid != null && IsList != null)
            {
                AddViewToggle(builder, 16, "GridView", IsGrid.Value, GridClicked);
                AddViewToggle(builder, 17, "ListView", IsList.Value, ListClicked);
            }
            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "type", "button");
            builder.AddAttribute(20, "class", "btn-close");
            builder.AddAttribute(21, "data-bs-dismiss", "modal");
            builder.AddAttribute(22, "aria-label", Locale["Close"].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(23, "div");
            // NoPadding adds Bootstrap's p-0 so the body content reaches the dialog edges.
            builder.AddAttribute(24, "class", NoPadding ? "modal-body p-0" : "modal-body");
            builder.AddContent(25, Body);
            builder.CloseElement();

            // With no Footer the whole footer div is left out, rather than rendered empty.
            if (Footer != null)
            {
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "modal-footer");
                builder.AddContent(28, Footer);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void AddViewToggle(RenderTreeBuilder builder, int sequence, string key, bool active, Action? clicked)
        {
            // The region gives the button its own sequence numbers starting from 0. The two calls,
            // at outer sequences 16 and 17, therefore don't clash with each other or with the rest
            // of the tree when Blazor diffs.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", active ? "btn btn-sm btn-primary ms-2" : "btn btn-sm btn-outline-primary ms-2");
            // The button for the current view is disabled, so a click can only come from the other
            // view's button.
            builder.AddAttribute(3, "disabled", active);
            // A null action makes the click do nothing. The callback's receiver is this component,
            // so the parent must re-render itself to show a changed view.
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => clicked?.Invoke()));
            builder.AddContent(5, Locale[key].Value);
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
