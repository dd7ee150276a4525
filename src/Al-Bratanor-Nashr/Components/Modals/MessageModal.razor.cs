/*
 * Renders a generic message modal on top of BaseModalComponent, with the caller's Title and Text
 * and a single Ok button that closes it through Bootstrap's data-bs-dismiss attribute.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class MessageModal : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; } = null!;
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;
        /// <summary>
        /// Used as the modal element's Id and defaults to "Message", so two instances on one page
        /// need distinct values.
        /// </summary>
        [Parameter]
        public string? ModalId { get; set; } = "Message";
        [Parameter]
        public string? Title { get; set; }
        [Parameter]
        public string? Text { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Title);
            builder.AddComponentParameter(2, "Id", ModalId);
            builder.AddAttribute(3, "Body", (RenderFragment)(body =>
            {
                // Text is inserted as raw HTML markup rather than encoded text, so any tags in it
                // render; a null Text yields an empty body.
                body.AddContent(4, new MarkupString(Text ?? ""));
            }));
            builder.AddAttribute(5, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(6, "button");
                footer.AddAttribute(7, "type", "button");
                footer.AddAttribute(8, "class", "btn btn-primary");
                footer.AddAttribute(9, "data-bs-dismiss", "modal");
                footer.AddContent(10, Locale["Ok"].Value);
                footer.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
