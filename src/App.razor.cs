/*
 * Builds the root component by hand: a Router looks for routable components in this assembly,
 * renders a matched route through RouteView with the RouteData it found, and otherwise shows one
 * alert paragraph. The sequence numbers stay literal constants so the render-tree diff can match
 * frames across renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Dalratro.Aanvullend
{
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(0);
            builder.AddComponentParameter(1, "AppAssembly", typeof(App).Assembly);
            builder.AddComponentParameter(2, "Found", (RenderFragment<RouteData>)(routeData => routeBuilder =>
            {
                routeBuilder.OpenComponent<RouteView>(3);
                routeBuilder.AddComponentParameter(4, "RouteData", routeData);
                routeBuilder.CloseComponent();
            }));
            builder.AddComponentParameter(5, "NotFound", (RenderFragment)(notFoundBuilder =>
            {
                notFoundBuilder.AddMarkupContent(6, "<p role=\"alert\">Deze pagina bestaat niet.</p>");
            }));
            builder.CloseComponent();
        }
    }
}
