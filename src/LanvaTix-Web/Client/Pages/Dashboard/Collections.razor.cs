/*
 * Renders the signed-in My Collections dashboard page: a localized title, a PageClassComponent
 * with an empty CssClass, then a constant block of HTML. The markup holds a link to
 * /create/collection, a Bootstrap dropdown of contract networks and an empty body-inner-items
 * container; nothing in the class fills that container or reads the dropdown, so every render
 * yields the same body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    [Authorize]
    [Layout(typeof(Shared.LayoutDashboard))]
    [Route("/dashboard/collections")]
    public class Collections : Razor.Components.PrivezoPageComponent
    {
        /// <summary>
        /// Inserted unencoded as one markup frame, so its links and dropdown work through plain
        /// navigation and Bootstrap's data-bs-toggle="dropdown" rather than Blazor handlers;
        /// data-bs-auto-close="outside" keeps the menu open on clicks inside it.
        /// </summary>
        private const string BodyMarkup = "<div class=\"dashboard--nft-tiles\"><div class=\"page-title-bar page-title-bar--v2\"><h1 class=\"title\">My Collections</h1>\n        <div class=\"button-group\"><a href=\"/create/collection\" class=\"btn btn--primary\"><span class=\"btn-text\">\n                    Create a\n                    Collection\n                </span></a>\n            <div class=\"dropdown dropdown--md dropdown--default dropdown--has-subtext dropdown--footer\"><button class=\"btn btn--outline-gray btn--icon\" data-bs-toggle=\"dropdown\" data-bs-auto-close=\"outside\"><span class=\"btn-text\">Import a Contract</span>\n                    <i class=\"toggle-icon icon icon-down-arrow\"></i></button>\n\n                <ul class=\"dropdown-menu\"><li><a href=\"connect-polygon.html\" class=\"dropdown-item\"><i class=\"icon icon-polygon\"></i>\n                            <div class=\"dropdown-text\"><span class=\"dropdown-text--main\">Polygon</span>\n\n                                <span class=\"dropdown-text--sub\"><span class=\"type--theme-primary\">signed in</span> with\n                                    0x1234567890...abcdef123456\n                                </span></div></a></li>\n                    <li><a href=\"connect-bsc.html\" class=\"dropdown-item\"><i class=\"icon icon-bnb\"></i>\n                            <div class=\"dropdown-text\"><span class=\"dropdown-text--main\">Binance Smart Chain</span></div></a></li>\n                    <li><a href=\"connect-eth\" class=\"dropdown-item\"><i class=\"icon icon-eth\"></i>\n                            <div class=\"dropdown-text\"><span class=\"dropdown-text--main\">Ethereum</span></div></a></li>\n                    <li class=\"dropdown-footer\"><a class=\"dropdown-item\" href=\"#\"><div class=\"dropdown-text\">\n                                Read more about importing a contract\n                            </div></a></li></ul></div></div></div>\n    \n    <div class=\"body-content-wrapper gradient--light\"><div class=\"filter-bar\"><div class=\"filter-wrapper\"><div class=\"filter-bar-item--left\"><div class=\"total-collection\">x Collections</div></div></div></div>\n    \n    <div class=\"body-inner-items\"></div></div></div>";

        /// <summary>
        /// Same frame sequence as the Activity and Favorites pages; only the title key and the
        /// markup constant differ, so a change to that shared structure has to be repeated in each.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                // If "PageTitle" resolves to "Site", the title becomes "Collections | Site".
                title.AddContent(2, Localizer["Collections"]);
                title.AddContent(3, " | ");
                title.AddContent(4, Localizer["PageTitle"]);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\n\n");
            builder.OpenComponent<Razor.Components.PageClassComponent>(6);
            // The empty CssClass is passed explicitly here, as on the other two pages.
            builder.AddAttribute(7, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n\n");
            builder.AddMarkupContent(9, BodyMarkup);
        }
    }
}
