namespace Al_Bratanor_Nashr.Components.Modals {
    public class SuraListModal : Microsoft.AspNetCore.Components.ComponentBase {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
            __builder.OpenComponent<BaseModelComponent>(0);
            __builder.AddComponentParameter(1, "Title", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((string)((Microsoft.Extensions.Localization.IStringLocalizer)Locale)["Index"]));
            __builder.AddComponentParameter(2, "Id", (object)"SuraList");
            __builder.AddComponentParameter(3, "IsGrid", (bool?)IsGrid);
            __builder.AddComponentParameter(4, "IsList", (bool?)!IsGrid);
            __builder.AddComponentParameter(5, "GridClicked", new System.Action(ToggleListGrid));
            __builder.AddComponentParameter(6, "ListClicked", new System.Action(ToggleListGrid));
            __builder.AddAttribute(7, "Body", (Microsoft.AspNetCore.Components.RenderFragment)(bodyBuilder => {
                if (IsGrid) {
                    bodyBuilder.OpenElement(8, "div");
                    bodyBuilder.AddAttribute(9, "class", "row suragrid");
                    if (Suras != null) {
                        foreach (var sura in Suras) {
                            bodyBuilder.OpenElement(10, "div");
                            bodyBuilder.AddAttribute(11, "class", "suraGridItem suraname col-3");
                            bodyBuilder.AddAttribute(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => GoToPage(sura.PageNum)));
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
                        bodyBuilder.AddAttribute(33, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => GoToPage(sura.PageNum)));
                        bodyBuilder.OpenElement(34, "td");
                        bodyBuilder.AddAttribute(35, "class", "suraname");
                        bodyBuilder.AddContent(36, sura.UnicodeName);
                        bodyBuilder.CloseElement();
                        bodyBuilder.AddMarkupContent(37, "\r\n                                ");
                        bodyBuilder.OpenElement(38, "td");
                        bodyBuilder.AddContent(39, (object)sura.Id);
                        bodyBuilder.CloseElement();
                        bodyBuilder.AddMarkupContent(40, "\r\n                                ");
                        bodyBuilder.OpenElement(41, "td");
                        bodyBuilder.AddContent(42, (object)sura.PageNum);
                        bodyBuilder.CloseElement();
                        bodyBuilder.AddMarkupContent(43, "\r\n                                ");
                        bodyBuilder.OpenElement(44, "td");
                        bodyBuilder.AddContent(45, (string)Locale["SuraType_" + (sura.type != 0).ToString()]);
                        bodyBuilder.CloseElement();
                        bodyBuilder.CloseElement();
                    }
                }
                bodyBuilder.CloseElement();
                bodyBuilder.CloseElement();
            }));
            __builder.CloseComponent();
        }
        [Microsoft.AspNetCore.Components.Parameter]
        public System.Action<string> GoToPageAction {
            get;
            set;
        }

        private System.Collections.Generic.List<Al_Bratanor_Nashr.Data.Models.Sura> Suras { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private Al_Bratanor_Nashr.Data.NasherContext context { get; set; }

        protected override void OnInitialized() {
            Suras = System.Linq.Enumerable.ToList(context.Suras.FindAll());
        }

        private async System.Threading.Tasks.Task GoToPage(long page) {
            GoToPageAction?.Invoke(page.ToString());
            await Microsoft.JSInterop.JSRuntimeExtensions.InvokeVoidAsync(JS, "hideBootStrapModal", "#SuraList");
        }

        private void ToggleListGrid() {
            IsGrid = !IsGrid;
            StateHasChanged();
        }

        [Microsoft.AspNetCore.Components.Inject]
        private Microsoft.JSInterop.IJSRuntime JS { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private Microsoft.Extensions.Localization.IStringLocalizer<Al_Bratanor_Nashr.Resources.Languages.NasherResources> Locale { get; set; }

        private bool IsGrid { get; set; } = true;
    }
}

namespace Al_Bratanor_Nashr.Components.Layout {
    public class CustomDropDownComponent : Microsoft.AspNetCore.Components.ComponentBase {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "dropdown");
            __builder.OpenElement(2, "button");
            __builder.AddAttribute(3, "class", "btn btn-secondary dropdown-toggle");
            __builder.AddAttribute(4, "type", "button");
            __builder.AddAttribute(5, "id", "dropdownMenuButton_" + id.ToString());
            __builder.AddAttribute(6, "data-bs-toggle", "dropdown");
            __builder.AddAttribute(7, "aria-expanded", "false");
            var selected = SelectedValue;
            if (selected != null) {
                __builder.AddContent(8, Func(selected.Display, selected.Value));
            } else {
                __builder.AddContent(9, (string)Locale["PleaseSelect"]);
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n    ");
            __builder.OpenElement(11, "ul");
            __builder.AddAttribute(12, "class", "dropdown-menu");
            __builder.AddAttribute(13, "aria-labelledby", "dropdownMenuButton_" + id.ToString());
            if (DisplayOptionsItems != null) {
                foreach (var option in DisplayOptionsItems) {
                    __builder.OpenElement(14, "li");
                    __builder.OpenElement(15, "a");
                    __builder.AddAttribute(16, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OnChange(option)));
                    __builder.AddAttribute(17, "style", "cursor:pointer;");
                    __builder.AddAttribute(18, "class", "dropdown-item " + (option.Value == Value ? "active" : ""));
                    __builder.AddAttribute(19, "href", "#");
                    __builder.AddContent(20, Func(option.Display, option.Value));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }

        [Microsoft.AspNetCore.Components.Parameter]
        public string Value { get; set; }

        [Microsoft.AspNetCore.Components.Parameter]
        public Microsoft.AspNetCore.Components.EventCallback<string> ValueChanged { get; set; }

        [Microsoft.AspNetCore.Components.Parameter]
        public System.Collections.Generic.IEnumerable<Al_Bratanor_Nashr.ViewModels.SelectListItem> DisplayOptionsItems { get; set; }

        private long id {
            get;
            set;
        }

        private Al_Bratanor_Nashr.ViewModels.SelectListItem? SelectedValue {
            get {
                if (DisplayOptionsItems == null) {
                    return null;
                }
                return System.Linq.Enumerable.FirstOrDefault(DisplayOptionsItems, c => c.Value == Value);
            }
        }
        protected override void OnInitialized() {
            id = new System.Random().NextInt64();
        }

        private async System.Threading.Tasks.Task OnChange(Al_Bratanor_Nashr.ViewModels.SelectListItem item) {
            await ValueChanged.InvokeAsync(item.Value);
        }

        [Microsoft.AspNetCore.Components.Inject]
        private Microsoft.JSInterop.IJSRuntime JS { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private Microsoft.Extensions.Localization.IStringLocalizer<Al_Bratanor_Nashr.Resources.Languages.NasherResources> Locale { get; set; }

        private System.Func<string, string, Microsoft.AspNetCore.Components.RenderFragment> Func = (display, value) => fragmentBuilder => {
            fragmentBuilder.OpenElement(21, "span");
            fragmentBuilder.AddAttribute(22, "class", "colorboxcontiner");
            fragmentBuilder.AddContent(23, display);
            fragmentBuilder.AddMarkupContent(24, "\r\n        ");
            fragmentBuilder.OpenElement(25, "span");
            fragmentBuilder.AddAttribute(26, "class", "colorbox");
            fragmentBuilder.AddAttribute(27, "style", "background-color:" + value);
            fragmentBuilder.CloseElement();
            fragmentBuilder.CloseElement();
            fragmentBuilder.AddMarkupContent(28, "\r\n");
        };
    }

    public class MainLayout : Microsoft.AspNetCore.Components.LayoutComponentBase {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
            __builder.AddContent(0, Body);
        }

        [Microsoft.AspNetCore.Components.Inject]
        private Microsoft.JSInterop.IJSRuntime JS { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private Microsoft.Extensions.Localization.IStringLocalizer<Al_Bratanor_Nashr.Resources.Languages.NasherResources> Locale { get; set; }
    }
}
