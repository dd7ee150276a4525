/*
 * Renders a Bootstrap dropdown for picking one of DisplayOptionsItems by its Value string. Each
 * option shows its Display text beside a color swatch painted with the option's Value. The button
 * shows the option matching Value, or the localized PleaseSelect text when none matches. Choosing
 * an item only raises ValueChanged and never sets Value itself, so the button text and the active
 * highlight change only after the parent passes the new Value back, as two-way binding does.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Layout {
    public class CustomDropDownComponent : ComponentBase {
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "dropdown");
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "class", "btn btn-secondary dropdown-toggle");
            builder.AddAttribute(4, "type", "button");
            builder.AddAttribute(5, "id", "dropdownMenuButton_" + id.ToString());
            builder.AddAttribute(6, "data-bs-toggle", "dropdown");
            builder.AddAttribute(7, "aria-expanded", "false");
            // Read once into a local, because SelectedValue searches the list on every access.
            var selected = SelectedValue;
            if (selected != null) {
                builder.AddContent(8, ColorOption(selected.Display, selected.Value));
            } else {
                builder.AddContent(9, (string)Locale["PleaseSelect"]);
            }
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n    ");
            builder.OpenElement(11, "ul");
            builder.AddAttribute(12, "class", "dropdown-menu");
            builder.AddAttribute(13, "aria-labelledby", "dropdownMenuButton_" + id.ToString());
            if (DisplayOptionsItems != null) {
                foreach (var option in DisplayOptionsItems) {
                    builder.OpenElement(14, "li");
                    builder.OpenElement(15, "a");
                    // Each foreach iteration has its own option variable, so every item's callback
                    // passes its own option, not the last one.
                    builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnChange(option)));
                    builder.AddAttribute(17, "style", "cursor:pointer;");
                    // Ordinal string equality: with Value "#ff0000", only an item whose Value is
                    // exactly "#ff0000" gets active, and "#FF0000" does not.
                    builder.AddAttribute(18, "class", "dropdown-item " + (option.Value == Value ? "active" : ""));
                    builder.AddAttribute(19, "href", "#");
                    builder.AddContent(20, ColorOption(option.Display, option.Value));
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public IEnumerable<SelectListItem> DisplayOptionsItems { get; set; }

        /// <summary>
        /// Random for each instance and set in OnInitialized before the first render, so the button
        /// id and the menu's aria-labelledby match and are unlikely to clash with another dropdown
        /// on the page.
        /// </summary>
        private long id {
            get;
            set;
        }

        private SelectListItem? SelectedValue {
            get {
                if (DisplayOptionsItems == null) {
                    return null;
                }
                // Gives the first item whose Value equals Value, the first one when values repeat,
                // and null when nothing matches, which makes the button fall back to the prompt.
                return DisplayOptionsItems.FirstOrDefault(c => c.Value == Value);
            }
        }
        protected override void OnInitialized() {
            id = new Random().NextInt64();
        }

        private async Task OnChange(SelectListItem item) {
            await ValueChanged.InvokeAsync(item.Value);
        }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; }

        /// <summary>
        /// The value goes straight into the style text, so "red" gives "background-color:red". The
        /// same fragment builds both the button text and each menu item.
        /// </summary>
        private Func<string, string, RenderFragment> ColorOption = (display, value) => fragmentBuilder => {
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
}
