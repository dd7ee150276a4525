/*
 * The root component: the Router finds routable components in this assembly, and for a matched
 * address renders the page through RouteView with MainLayout as the default layout.
 */
using Al_Bratanor_Nashr.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Al_Bratanor_Nashr.Components
{
    public class Routes : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(0);
            builder.AddComponentParameter(1, "AppAssembly", typeof(Routes).Assembly);
            // The Found fragment is a function of the matched RouteData, which RouteView needs to
            // build the page with its route parameters.
            builder.AddComponentParameter(2, "Found", (RenderFragment<RouteData>)(routeData => found =>
            {
                found.OpenComponent<RouteView>(3);
                found.AddComponentParameter(4, "RouteData", routeData);
                found.AddComponentParameter(5, "DefaultLayout", typeof(MainLayout));
                found.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
