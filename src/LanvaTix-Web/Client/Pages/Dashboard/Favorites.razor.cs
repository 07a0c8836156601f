/*
 * Renders the signed-in My Favorites dashboard page: a localized title, a PageClassComponent with
 * an empty CssClass, then a constant block of HTML with a search box and an empty body-inner-items
 * container.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    [Authorize]
    [Layout(typeof(Shared.LayoutDashboard))]
    [Route("/dashboard/favorites")]
    public class Favorites : Razor.Components.PrivezoPageComponent
    {
        /// <summary>
        /// Raw HTML in one markup frame; the search form and the empty item container are plain
        /// elements that Blazor neither binds nor diffs beyond comparing the whole string.
        /// </summary>
        private const string BodyMarkup = "<div class=\"dashboard--nft-tiles\"><div class=\"page-title-bar page-title-bar--v2\"><h1 class=\"title\">My Favorites</h1></div>\n\n<div class=\"body-content-wrapper gradient--light\"><div class=\"filter-bar\"><div class=\"filter-wrapper\"><div class=\"filter-bar-item--left\"><form class=\"form-search\"><i class=\"icon icon-zoom\"></i>\n                <input class=\"form-control\" type=\"search\" placeholder=\"Search\" aria-label=\"Search\"></form></div></div></div>\n\n<div class=\"body-inner-items\"></div></div></div>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                // Gives "Favorites | Site" when the shared "PageTitle" key resolves to "Site".
                title.AddContent(2, Localizer["Favorites"]);
                title.AddContent(3, " | ");
                title.AddContent(4, Localizer["PageTitle"]);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\n\n");
            builder.OpenComponent<Razor.Components.PageClassComponent>(6);
            builder.AddAttribute(7, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n\n");
            builder.AddMarkupContent(9, BodyMarkup);
        }
    }
}
