/*
 * Renders the NFT listing page that serves as the site root as well as /explore and
 * /explore/type/{segment}. It sets a localized title and fixed description and social meta tags in
 * the document head. It then hands a PrivezoNftItems component the Marketplace items type plus the
 * CategoryForce route value, so one child component drives every variant of the listing. The only
 * inputs that vary are the route segment, the localized title parts and the current URI.
 */
using Microsoft.AspNetCore.Components;
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Client.Pages.Explore;

/// <summary>
/// All three templates reach the same page. Only the third puts a value in the URL; for example
/// /explore/type/art binds "art" to CategoryForce.
/// </summary>
[Microsoft.AspNetCore.Components.Route("/")]
[Microsoft.AspNetCore.Components.Route("/explore")]
[Microsoft.AspNetCore.Components.Route("/explore/type/{CategoryForce}")]
public class Index : LanvaTix.Customer.Web.Client.Razor.Components.PrivezoPageComponent
{
        /// <summary>
        /// This property is filled from the {CategoryForce} route segment. On "/" and "/explore"
        /// the URL supplies no value for it, yet the property is still passed to the child
        /// unchanged.
        /// </summary>
        [Parameter]
    public string CategoryForce { get; set; }
    /// <summary>
    /// Open and close calls must stay balanced in nesting order. Each integer is a fixed sequence
    /// number for its call site that the renderer uses to match elements between renders.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
        // The title reads as the localized "NFTs" text, a literal " | ", then the localized
        // "PageTitle" text; both localized parts follow the current culture.
        __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(2, 
     Localizer["NFTs"]
            );
            __builder2.AddContent(3, " | ");
            __builder2.AddContent(4, 
                                     Localizer["PageTitle"]
            );
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(5, "\n");
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.HeadContent>(6);
        // The head markup differs from the collections page only in its "NFTs" wording. Tags with
        // fixed values are emitted as raw markup, while og:url needs a live value and so is built
        // element by element.
        __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(8, "<meta name=\"description\" content=\"Privezo NFT Marketplace NFTs\">\n\n    ");
            __builder2.OpenElement(9, "meta");
            __builder2.AddAttribute(10, "property", "og:title");
            __builder2.AddAttribute(11, "content", "Privezo Market | NFTs");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(12, "\n    <meta property=\"og:description\" content=\"Privezo NFT Marketplace NFTs\">\n    <meta property=\"og:type\" content=\"article\">\n    <meta property=\"og:image:alt\" content=\"Privezo NFT Marketplace\">\n    <meta property=\"og:site_name\" content=\"Privezo NFT Marketplace\">\n    ");
            __builder2.OpenElement(13, "meta");
            __builder2.AddAttribute(14, "property", "og:url");
            // NavManager.Uri is read on each render, so og:url reflects the exact address used,
            // including a /explore/type/ segment when present.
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
            __builder2.AddMarkupContent(20, "\n    <meta name=\"twitter:image:alt\" content=\"Privezo NFT Marketplace NFTs\">\n\n    ");
            __builder2.OpenElement(21, "meta");
            __builder2.AddAttribute(22, "itemprop", "name");
            __builder2.AddAttribute(23, "content", "Privezo Market | NFTs");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(24, "\n    <meta itemprop=\"description\" content=\"Privezo NFT Marketplace NFTs\">");
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(25, "\n\n");
        __builder.OpenComponent<LanvaTix.Customer.Web.Client.Razor.Components.PageClassComponent>(26);
        __builder.AddAttribute(27, "CssClass", "");
        __builder.CloseComponent();
        __builder.AddMarkupContent(28, "\n\n");
        __builder.OpenElement(29, "div");
        __builder.AddAttribute(30, "class", "page page-inner page--nft");
        __builder.OpenElement(31, "div");
        __builder.AddAttribute(32, "class", "main sidebar-container");
        // The child receives the same Marketplace items type as the collections page. Only the
        // category value below distinguishes the routed variants.
        __builder.OpenComponent<LanvaTix.Customer.Web.Client.Razor.Components.Nft.PrivezoNftItems>(33);
        __builder.AddAttribute(34, "ItemsType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<LanvaTix.Customer.Web.Shared.Enums.PrivezoNftItemsType>>(
             PrivezoNftItemsType.Marketplace
        ));
        // The raw route string is forwarded without being checked here, so any filtering or
        // validation of the category happens in the child.
        __builder.AddAttribute(35, "CategoryForce", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
                                                                                                              string
        >(
                                                                                                                                           CategoryForce
        ));
        __builder.CloseComponent();
        // This closes the sidebar container first and then the outer page div.
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
