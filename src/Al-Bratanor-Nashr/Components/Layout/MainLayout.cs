/*
 * A layout with no markup of its own: Routes makes it the default layout, and it renders each
 * routed page's Body unchanged.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Layout {
    public class MainLayout : LayoutComponentBase {
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.AddContent(0, Body);
        }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; }
    }
}
