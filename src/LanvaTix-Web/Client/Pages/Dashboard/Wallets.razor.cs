/*
 * Renders the dashboard wallets page and shows a Stellar wallet panel only when the server reports
 * a Stellar connection. On the first render the panel is hidden because IsSignedInStellar starts
 * false. OnAfterRenderAsync then asks the profile API which chains are connected and, when Stellar
 * is connected, reads the active Stellar login type from browser local storage. It then calls
 * StateHasChanged so BuildRenderTree runs again with the new values. BuildRenderTree builds the
 * page by hand with RenderTreeBuilder, mixing opened elements with large constant HTML fragments
 * inserted as raw, unescaped markup.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Shared;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    /// <summary>
    /// The page is served at /dashboard/wallets, requires an authorized user and renders inside
    /// LayoutDashboard.
    /// </summary>
    [Route("/dashboard/wallets")]
    [Authorize]
    [Layout(typeof(LayoutDashboard))]
    public class Wallets: PrivezoPageComponent
    {
        /// <summary>
        /// Heading bar whose button links to the login page with returnurl set to this page's
        /// route.
        /// </summary>
        private const string PageTitleBarMarkup =
            "<div class=\"page-title-bar page-title-bar--v2\"><h1 class=\"title\">My Wallets</h1>\n    <a href=\"/login?returnurl=/dashboard/wallets\" class=\"btn btn--primary\"><span class=\"btn-text\">Link Another Wallet</span></a></div>\n\n";

        /// <summary>
        /// The toggle's data-bs-target #collapseone must match the id of the collapsible div in
        /// AccordionMarkup; renaming one without the other breaks the collapse.
        /// </summary>
        private const string WalletTogglerMarkup =
            "<div class=\"wallet-toggler\"><div class=\"wallet-icon\"><img class=\"svg-icon\" src=\"img/internal/icon-wallet-connect.svg\" alt=\"wallet-connect\"></div>\n        <button class=\"collapsible-button\" type=\"button\" data-bs-toggle=\"collapse\" data-bs-target=\"#collapseone\" aria-expanded=\"true\" aria-controls=\"collapseone\"><i class=\"icon icon-up-arrow toggler-icon\"></i></button></div>\n    \n    ";

        /// <summary>
        /// Left side of the wallet header; the name, address and status shown here are fixed text
        /// in the string, not taken from StellarWallet or any other field.
        /// </summary>
        private const string WalletHeaderLeftMarkup =
            "<div class=\"content-left\"><div class=\"title\"><i class=\"icon icon-stellar\"></i>\n                <span class=\"text\">Stellar Wallet</span>\n                <button class=\"edit-wallet-name\"><i class=\"icon icon-pencil\"></i></button></div>\n            \n            <div class=\"wallet-id\"><span class=\"wallet-id-text\">\n                    0x1DfA3....2642D5\n                    <button class=\"wallet-id-copy\"><i class=\"icon icon-copy-2-2\"></i></button></span>\n                <span class=\"status status--signed\">signed in</span></div></div>\n        \n        ";

        /// <summary>
        /// Balances and orders body. The tab links' href values #list-balances and #list-orders
        /// must match the ids of the two tab panes in this same string. Its outer div carries the
        /// id collapseone that WalletTogglerMarkup targets, and every amount in it is literal text.
        /// </summary>
        private const string AccordionMarkup =
            "<div class=\"accordion-collapse collapse show\" id=\"collapseone\"><div class=\"total-wallet-balance\"><div><div class=\"title\">Total balance</div>\n                <div class=\"value\">$37,042,426 USD</div></div></div>\n        \n        <div class=\"tabs-header list-group\" role=\"tablist\"><a class=\"single-list-item active\" data-bs-toggle=\"list\" href=\"#list-balances\" role=\"tab\" aria-controls=\"list-balances\" aria-selected=\"true\">\n                View\n                Balances\n            </a>\n\n            <a class=\"single-list-item\" data-bs-toggle=\"list\" href=\"#list-orders\" role=\"tab\" aria-controls=\"list-orders\" aria-selected=\"false\">\n                Manage Orders\n            </a></div>\n        \n        <div class=\"tab-content\"><div class=\"view-balance tab-pane fade active show\" id=\"list-balances\" role=\"tabpanel\"><ul class=\"list-unstyled wrapper\"><li class=\"single-list-item connected-wallet-balance\"><div class=\"balance\"><div class=\"item-icon\"><i class=\"icon icon-stellar\"></i></div>\n                            <span class=\"text\">\n                                1545.052\n                                XLM\n                            </span></div>\n                        <div class=\"reserve\"><div class=\"title\"><span class=\"text\">Reserve</span>\n                                <button type=\"button\" data-bs-toggle=\"tooltip\" data-bs-placement=\"top\" title=\"Text Here\"><i class=\"icon icon-c-info-2\"></i></button></div>\n                            <div class=\"reserve-balance\"><span class=\"value\">\n                                    4.0001544\n                                </span>\n                                <span class=\"currency\">\n                                    XLM\n                                </span></div></div>\n                        <div></div></li>\n                    \n                    <li class=\"single-list-item other-wallet-balance\"><div class=\"title\"><div class=\"item-icon\"><img class=\"svg-icon\" src=\"img/internal/token-icon.svg\" alt=\"icon\"></div>\n\n                            <span class=\"text\">PRIVEZO Token</span></div>\n                        <div class=\"balance\"><span class=\"current-currency-value\">\n                                42150.15\n                            </span> ≈\n                            <span class=\"usd-value\">\n                                $941.96\n                            </span></div></li>\n                    \n                    <li class=\"single-list-item other-wallet-balance\"><div class=\"title\"><div class=\"item-icon\"><img class=\"svg-icon\" src=\"img/internal/icon-usdc.svg\" alt=\"icon\"></div>\n\n                            <span class=\"text\">USDC</span></div>\n                        <div class=\"balance\"><span class=\"current-currency-value\">\n                                941.15\n                            </span> ≈\n                            <span class=\"usd-value\">\n                                $941.96\n                            </span></div></li></ul></div>\n            \n            <div class=\"manage-orders tab-pane fade\" id=\"list-orders\" role=\"tabpanel\"><p class=\"tab-area-title\">Manage your bids and offers</p>\n                <ul class=\"list-unstyled wrapper\"><li class=\"single-list-item alert fade show\"><div class=\"content\"><div class=\"item-icon\"><img class=\"svg-icon\" src=\"img/internal/icon-usdc.svg\" alt=\"icon\"></div>\n\n                            <div><div class=\"title\">USDC</div>\n                                <div class=\"bottom-text\"><span class=\"offer-type\">\n                                        Buying\n                                    </span> for\n                                    <i class=\"icon icon-stellar\"></i>\n                                    <span class=\"offer-value\">\n                                        1000\n                                    </span></div></div></div>\n                        <i class=\"icon icon-close\" data-bs-dismiss=\"alert\"></i></li>\n                    <li class=\"single-list-item alert fade show\"><div class=\"content\"><div class=\"item-icon\"><img class=\"svg-icon img-thumb\" src=\"img/nft-image2.png\" alt=\"image\"></div>\n\n                            <div><div class=\"title\">NFT Name Here</div>\n                                <div class=\"bottom-text\"><span class=\"offer-type\">\n                                        Buying\n                                    </span> for\n                                    <i class=\"icon icon-stellar\"></i>\n                                    <span class=\"offer-value\">\n                                        1000\n                                    </span></div></div></div>\n                        <i class=\"icon icon-close\" data-bs-dismiss=\"alert\"></i></li></ul></div></div>\n        \n        <div class=\"wallet-footer\"><div class=\"title\"><span>Congrats!</span> Your PRIVEZO balance allows you to mint for free on\n                Stellar, and\n                allows you early access to Exclusive Privezo Content!\n            </div>\n            <div class=\"button-group\"><a href=\"#\" class=\"btn btn--outline-gray\">Learn more</a></div></div></div>";

        /// <summary>
        /// Set from the profile API on the first render; it alone decides whether BuildRenderTree
        /// emits the wallet panel.
        /// </summary>
        public bool IsSignedInStellar { get; set; }
        /// <summary>
        /// Login type read from local storage key StellActiveWallet only when IsSignedInStellar is
        /// true; otherwise it keeps its default value.
        /// </summary>
        public WalletLogin StellarWallet { get; set; }
        public bool IsSignedInPolygon { get; set; }
        public bool IsSignedInEthereum { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loads data once. The StateHasChanged below triggers another render and another
            // OnAfterRenderAsync call with firstRender false, so without this check the page would
            // fetch and re-render in a loop.
            if (firstRender)
            {
                // Flags are cleared before the request so that a null response leaves every chain
                // treated as not connected.
                IsSignedInEthereum = false;
                IsSignedInPolygon = false;
                IsSignedInStellar = false;
                // Example: a response with IsStellar true and the other two false sets only
                // IsSignedInStellar, so the Stellar panel appears after the re-render.
                var conStatus = await ApiDataClient.Get<ConnectedChainsModel>("api/profile/iswallets");
                if (conStatus != null)
                {
                    IsSignedInEthereum = conStatus.IsEthereum;
                    IsSignedInPolygon = conStatus.IsPolygon;
                    IsSignedInStellar = conStatus.IsStellar;
                }
                // Local storage is read only for a Stellar connection, because the login type is
                // shown only inside the Stellar panel.
                if (IsSignedInStellar)
                {
                    StellarWallet = await LocalStorage.GetItemAsync<WalletLogin>("StellActiveWallet");
                }
                // Changes made in OnAfterRenderAsync do not re-render on their own; this explicit
                // render is what makes the Stellar panel appear.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diffing can match nodes
        /// between renders. The block under IsSignedInStellar keeps its numbers 15 to 40 whether or
        /// not it runs. When adding calls, give each a new unique number in source order rather
        /// than numbering by runtime path.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // If the keys Profile and PageTitle resolve to X and Y, the document title becomes "X
            // | Y".
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, Localizer["Profile"]);
                titleBuilder.AddContent(3, " | ");
                titleBuilder.AddContent(4, Localizer["PageTitle"]);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\n\n");

            builder.OpenComponent<PageClassComponent>(6);
            builder.AddAttribute(7, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n\n");

            // Outer wrapper; it and the body wrapper opened next stay open through the conditional
            // panel and are closed by the last two CloseElement calls.
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "dashboard--wallet");
            builder.AddMarkupContent(11, PageTitleBarMarkup);

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "body-content-wrapper");
            builder.AddMarkupContent(14, "<h2 class=\"area-title\">See your assets and activity across multiple networks</h2>");

            // While false, including the first render before the API answers, the heading is the
            // only content inside the body wrapper.
            if (IsSignedInStellar)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "body-content-item");
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "content-inner");
                builder.AddMarkupContent(19, WalletTogglerMarkup);

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "wallet-header");
                builder.AddMarkupContent(22, WalletHeaderLeftMarkup);

                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "dropdown dropdown--default ");
                builder.AddMarkupContent(25, "<button type=\"button\" class=\"action-btn\" data-bs-toggle=\"dropdown\" data-bs-auto-close=\"outside\" aria-expanded=\"false\"><i class=\"icon icon-menu-5\"></i></button>\n            ");

                // Menu items appear in this order: current login type with a check icon, Refresh,
                // Logout.
                builder.OpenElement(26, "ul");
                builder.AddAttribute(27, "class", "dropdown-menu dropdown-menu-end");
                builder.OpenElement(28, "li");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "dropdown-item dropdown-item-wallet-status");
                // Only MetaMask adds a brand icon before the text. The other listed values and any
                // unlisted value add nothing, so the row then shows just the name and check icon.
                switch (StellarWallet)
                {
                    case WalletLogin.MetaMask:
                        builder.AddMarkupContent(31, "<img class=\"icon icon-wallet wallet-brand-icon\" src=\"img/internal/icon-wallet-connect.svg\" alt=\"icon-wallet-connect\">");
                        break;
                    case WalletLogin.Facebook:
                        break;
                    case WalletLogin.WalletConnect2:
                        break;
                    case WalletLogin.Email:
                        break;
                    case WalletLogin.Google:
                        break;
                }
                builder.OpenElement(32, "span");
                builder.AddAttribute(33, "class", "dropdown-text");
                // Renders the value's text form through its string conversion, for example
                // MetaMask.
                builder.AddContent(34, StellarWallet);
                builder.CloseElement();
                builder.AddMarkupContent(35, "\n                        <i class=\"icon icon-check wallet-check-icon\"></i>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(36, "\n                ");
                builder.AddMarkupContent(37, "<li><button class=\"dropdown-item\"><i class=\"icon icon-refresh-02\"></i>\n                        <span class=\"dropdown-text\">\n                            Refresh\n                        </span></button></li>\n                ");
                builder.AddMarkupContent(38, "<li><button class=\"dropdown-item\"><i class=\"icon icon-leave-2\"></i>\n                        <span class=\"dropdown-text\">\n                            Logout\n                        </span></button></li>");
                // Closes the ul, the dropdown div and the wallet-header div, in that order.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(39, "\n    \n\n    ");
                builder.AddMarkupContent(40, AccordionMarkup);
                // Closes content-inner and then body-content-item, so the conditional block leaves
                // the element stack balanced.
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes body-content-wrapper and then the dashboard--wallet div opened before the
            // conditional.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
