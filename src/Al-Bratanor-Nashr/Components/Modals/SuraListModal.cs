/*
 * Lists every sura from the database in the shared modal with Id "SuraList". The list shows either
 * as a grid of names or as a table of name, number, page and type. The suras are read once, when
 * the component is initialized. A click on any sura sends its page number as text to
 * GoToPageAction and hides the modal through JavaScript. The header's grid and list toggles both
 * flip IsGrid, and this component then re-renders itself so the new view and toggle states reach
 * the modal shell.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals {
    public class SuraListModal : ComponentBase {
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", (string)Locale["Index"]);
            builder.AddComponentParameter(2, "Id", "SuraList");
            // IsGrid and IsList are always opposite and never null, so BaseModalComponent always
            // draws the toggles with exactly one of them disabled.
            builder.AddComponentParameter(3, "IsGrid", IsGrid);
            builder.AddComponentParameter(4, "IsList", !IsGrid);
            // Both toggles can run the same flip, because the current view's button is disabled
            // and only the other one can be clicked.
            builder.AddComponentParameter(5, "GridClicked", new Action(ToggleListGrid));
            builder.AddComponentParameter(6, "ListClicked", new Action(ToggleListGrid));
            builder.AddAttribute(7, "Body", (RenderFragment)(bodyBuilder => {
                // The grid view returns early, so the table markup below is built only in list
                // view.
                if (IsGrid) {
                    bodyBuilder.OpenElement(8, "div");
                    bodyBuilder.AddAttribute(9, "class", "row suragrid");
                    if (Suras != null) {
                        foreach (var sura in Suras) {
                            bodyBuilder.OpenElement(10, "div");
                            bodyBuilder.AddAttribute(11, "class", "suraGridItem suraname col-3");
                            // Each sura is its own foreach variable, so every click sends that
                            // sura's page.
                            bodyBuilder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(sura.PageNum)));
                            bodyBuilder.AddContent(13, sura.UnicodeName);
                            bodyBuilder.CloseElement();
                        }
                    }
                    bodyBuilder.CloseElement();
                    return;
                }

                bodyBuilder.OpenElement(14, "table");
                bodyBuilder.AddAttribute(15, "class", "table table-striped");
                bodyBuilder.OpenElement(16, "thead");
                bodyBuilder.OpenElement(17, "tr");
                bodyBuilder.OpenElement(18, "th");
                bodyBuilder.AddContent(19, (string)Locale["SuraName"]);
                bodyBuilder.CloseElement();
                bodyBuilder.AddMarkupContent(20, "\r\n                        ");
                bodyBuilder.OpenElement(21, "th");
                bodyBuilder.AddContent(22, (string)Locale["SuraNumber"]);
                bodyBuilder.CloseElement();
                bodyBuilder.AddMarkupContent(23, "\r\n                        ");
                bodyBuilder.OpenElement(24, "th");
                bodyBuilder.AddContent(25, (string)Locale["PageNumber"]);
                bodyBuilder.CloseElement();
                bodyBuilder.AddMarkupContent(26, "\r\n                        ");
                bodyBuilder.OpenElement(27, "th");
                bodyBuilder.AddContent(28, (string)Locale["Info"]);
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
                bodyBuilder.AddMarkupContent(29, "\r\n                ");
                bodyBuilder.OpenElement(30, "tbody");
                if (Suras != null) {
                    foreach (var sura in Suras) {
                        bodyBuilder.OpenElement(31, "tr");
                        bodyBuilder.AddAttribute(32, "class", "suraListItem");
                        bodyBuilder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(sura.PageNum)));
                        bodyBuilder.OpenElement(34, "td");
                        bodyBuilder.AddAttribute(35, "class", "suraname");
                        bodyBuilder.AddContent(36, sura.UnicodeName);
                        bodyBuilder.CloseElement();
                        bodyBuilder.AddMarkupContent(37, "\r\n                                ");
                        bodyBuilder.OpenElement(38, "td");
                        bodyBuilder.AddContent(39, sura.Id);
                        bodyBuilder.CloseElement();
                        bodyBuilder.AddMarkupContent(40, "\r\n                                ");
                        bodyBuilder.OpenElement(41, "td");
                        bodyBuilder.AddContent(42, sura.PageNum);
                        bodyBuilder.CloseElement();
                        bodyBuilder.AddMarkupContent(43, "\r\n                                ");
                        bodyBuilder.OpenElement(44, "td");
                        // bool.ToString gives "True" or "False", so a type of 0 looks up
                        // "SuraType_False" and any other type looks up "SuraType_True".
                        bodyBuilder.AddContent(45, (string)Locale["SuraType_" + (sura.type != 0).ToString()]);
                        bodyBuilder.CloseElement();
                        bodyBuilder.CloseElement();
                    }
                }
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
        [Parameter]
        public Action<string> GoToPageAction {
            get;
            set;
        }

        private List<Sura> Suras { get; set; }

        [Inject]
        private NasherContext context { get; set; }

        protected override void OnInitialized() {
            // Loaded once per instance, so database changes after initialization don't show until
            // a new instance is made.
            Suras = context.Suras.FindAll().ToList();
        }

        /// <summary>
        /// The page becomes text for the same callback shape that GoToPageModal uses: page 50 is
        /// sent as "50".
        /// </summary>
        private async Task GoToPage(long page) {
            GoToPageAction?.Invoke(page.ToString());
            await JS.InvokeVoidAsync("hideBootStrapModal", "#SuraList");
        }

        private void ToggleListGrid() {
            IsGrid = !IsGrid;
            // The click comes through BaseModalComponent's callback, which re-renders only that
            // component. Without this call, IsGrid would change but this view would stay as it
            // was.
            StateHasChanged();
        }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; }

        /// <summary>
        /// Starts as true, so each new instance opens in grid view.
        /// </summary>
        private bool IsGrid { get; set; } = true;
    }
}
