/*
 * Renders the marketplace collections page at /explore/collections. It sets the browser title from
 * two localized strings and writes fixed description and social-sharing meta tags into the
 * document head. It then places a PrivezoCollections component, fixed to the Marketplace items
 * type, inside two layout divs. Only the title parts and the og:url value vary per render; both
 * come from Localizer and NavManager, which the page inherits from its base component.
 */
using Microsoft.AspNetCore.Components;
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Client.Pages.Explore;

[Microsoft.AspNetCore.Components.Route("/explore/collections")]
public class Collections : LanvaTix.Customer.Web.Client.Razor.Components.PrivezoPageComponent
{
    /// <summary>
    /// The page is built as a flat run of open and close calls, and each Open must be matched by
    /// its Close in nesting order. The integer given with each call is a sequence number the
    /// renderer uses to diff one render against the next. Each call site keeps its own fixed
    /// number, and the numbers rise through the method.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
        // The title joins three pieces, the localized "Collections" text, a literal " | " and the
        // localized "PageTitle" text, so both sides change with the current culture.
        __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(2, 
     Localizer["Collections"]
            );
            __builder2.AddContent(3, " | ");
            __builder2.AddContent(4, 
                                         Localizer["PageTitle"]
            );
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(5, "\n");
        // HeadContent sends its child markup to the document head instead of the page body, so
        // these meta tags describe this page to crawlers and link previews.
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.HeadContent>(6);
        __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(8, "<meta name=\"description\" content=\"Privezo NFT Marketplace Collections\">\n\n    ");
            __builder2.OpenElement(9, "meta");
            __builder2.AddAttribute(10, "property", "og:title");
            __builder2.AddAttribute(11, "content", "Privezo Market | Collections");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(12, "\n    <meta property=\"og:description\" content=\"Privezo NFT Marketplace Collections\">\n    <meta property=\"og:type\" content=\"article\">\n    <meta property=\"og:image:alt\" content=\"Privezo NFT Marketplace\">\n    <meta property=\"og:site_name\" content=\"Privezo NFT Marketplace\">\n    ");
            __builder2.OpenElement(13, "meta");
            __builder2.AddAttribute(14, "property", "og:url");
            // og:url is read from NavManager.Uri at render time rather than being a fixed string,
            // so it follows whatever address the page was reached by.
            __builder2.AddAttribute(15, "content", 
                         NavManager.Uri
            );
            __builder2.CloseElement();
            __builder2.AddMarkupContent(16, "\n\n    <meta name=\"twitter:card\" content=\"summary_large_image\">\n    ");
            __builder2.OpenElement(17, "meta");
            __builder2.AddAttribute(18, "name", "twitter:site");
            __builder2.AddAttribute(19, "content", (Microsoft.AspNetCore.Components.MarkupString)
                                                      "@privezo_market"
            );
            __builder2.CloseElement();
            __builder2.AddMarkupContent(20, "\n    <meta name=\"twitter:image:alt\" content=\"Privezo NFT Marketplace Collections\">\n\n    ");
            __builder2.OpenElement(21, "meta");
            __builder2.AddAttribute(22, "itemprop", "name");
            __builder2.AddAttribute(23, "content", "Privezo Market | Collections");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(24, "\n    <meta itemprop=\"description\" content=\"Privezo NFT Marketplace Collections\">");
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(25, "\n\n");
        // The class component receives an empty string for CssClass, so this page adds no extra
        // class through it.
        __builder.OpenComponent<LanvaTix.Customer.Web.Client.Razor.Components.PageClassComponent>(26);
        __builder.AddAttribute(27, "CssClass", "");
        __builder.CloseComponent();
        __builder.AddMarkupContent(28, "\n\n");
        __builder.OpenElement(29, "div");
        __builder.AddAttribute(30, "class", "page page-inner page--collections");
        __builder.OpenElement(31, "div");
        __builder.AddAttribute(32, "class", "main sidebar-container");
        // ItemsType is passed as the Marketplace member checked against a nullable enum type, so
        // the argument must match the child's nullable parameter. No other attributes are given,
        // so the child's other parameters keep their own defaults.
        __builder.OpenComponent<LanvaTix.Customer.Web.Client.Razor.Components.Nft.PrivezoCollections>(33);
        __builder.AddAttribute(34, "ItemsType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<LanvaTix.Customer.Web.Shared.Enums.PrivezoNftItemsType>>(
             PrivezoNftItemsType.Marketplace
        ));
        __builder.CloseComponent();
        // These two closes end the inner sidebar container and then the outer page div, the
        // reverse of the order they were opened.
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
