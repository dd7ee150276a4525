/*
 * Shows the program's services as localized buttons taken from ContextMenuItems.Items, inside the
 * shared modal with Id "ContextMenu". A click first hides this modal through JavaScript, then runs
 * the item's Action string. That action may show another modal, open a PDF from the resources,
 * copy the current page as HTML to the clipboard, or open the website. An Action that matches none
 * of these only closes the menu.
 */
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.Resources.Languages;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class ContextMenuModal : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; } = null!;
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;
        [Inject]
        private IQuranCopyHelper QuranCopyHelper { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["ProgramServices"].Value);
            builder.AddComponentParameter(2, "Id", "ContextMenu");
            builder.AddAttribute(3, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(4, "div");
                body.AddAttribute(5, "class", "list-group");
                foreach (var item in ContextMenuItems.Items)
                {
                    body.OpenElement(6, "button");
                    body.AddAttribute(7, "type", "button");
                    body.AddAttribute(8, "class", "list-group-item list-group-item-action " + item.CssClass);
                    body.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemClicked(item)));
                    body.AddContent(10, Locale[item.Name].Value);
                    body.CloseElement();
                }
                body.CloseElement();
            }));
            builder.CloseComponent();
        }

        private async Task ItemClicked(ContextMenuItem item)
        {
            // Hidden first, so the menu is gone before another modal opens over it.
            await JS.InvokeVoidAsync("hideBootStrapModal", "#ContextMenu");
            if (item.Action.StartsWith("Show#"))
            {
                // Only "Show" is cut off, so the '#' stays: "Show#About" gives the selector
                // "#About".
                await JS.InvokeVoidAsync("showBootStrapModal", item.Action.Substring("Show".Length));
            }
            else if (item.Action.StartsWith("Open#"))
            {
                // Here the whole prefix goes: "Open#x.pdf" gives "x.pdf".
                await ResourcesHelper.OpenPdfFromResources(item.Action.Substring("Open#".Length));
            }
            else if (item.Action == "copy")
            {
                // Copies whichever page PageNumberCalculator holds at the moment of the click.
                await QuranCopyHelper.HTMLToClipboard(JS, PageNumberCalculator.CurrentPage);
            }
            else if (item.Action == "GoToWebSite")
            {
                await Launcher.Default.OpenAsync(ViewConstants.WEBSITE);
            }
        }
    }
}
