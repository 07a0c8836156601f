/*
 * Renders the signed-in dashboard landing page through direct render-tree calls: a greeting with
 * avatar and username, two promotional cards, and several modal dialogs in Bootstrap-style markup.
 * The data arrives only after the first render. OnAfterRenderAsync fetches the dashboard model,
 * registers the buy-token modal, then fetches the main-site base URL, and each successful fetch
 * calls StateHasChanged so BuildRenderTree runs again with the new values. The buy-token modal is
 * the one dialog driven from C#: its element is captured into modalBuyPrivezo while rendering and
 * is then shown or hidden through ComponentsProc. Main-site links go through
 * GenerateLinkToWebsite, which returns relative paths until the base URL has loaded.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Processors;
using LanvaTix.Customer.Web.Client.Shared;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Profile;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    /// <summary>
    /// Page component whose visible state changes only through Model and MainWebsiteBaseUrl, both
    /// filled after the first render, so its first paint always lacks the greeting and uses
    /// relative main-site links.
    /// </summary>
    [Authorize]
    [Layout(typeof(LayoutDashboard))]
    [Route("/dashboard")]
    public class Index : PrivezoPageComponent
    {
        /// <summary>
        /// Assigned by the element-reference capture on the buy-token modal div each time the tree
        /// is rendered. Before the first render completes it holds a default reference that cannot
        /// be passed usefully to ComponentsProc.
        /// </summary>
        public ElementReference modalBuyPrivezo { get; set; }

        /// <summary>
        /// Filled by dependency injection before any lifecycle method runs. The null! initializer
        /// only silences the nullable warning and is never observed.
        /// </summary>
        [Inject]
        private IComponentsProcessor ComponentsProc { get; set; } = null!;

        /// <summary>
        /// Null until the dashboard request returns a value. While it is null the greeting block is
        /// skipped, and it stays null if the API returns null.
        /// </summary>
        public DashboardInfoModel? Model { get; set; }

        /// <summary>
        /// Null until the settings request succeeds with a non-null result. GenerateLinkToWebsite
        /// writes a trimmed copy back here, so after one call it no longer ends with a slash.
        /// </summary>
        public string? MainWebsiteBaseUrl { get; set; }

        
        /// <summary>
        /// Hides the buy-token modal. It is wired to the "Learn More" link inside the modal so the
        /// dialog is dismissed as that link is followed.
        /// </summary>
        private async Task CloseBuyNowModal()
        {
            await ComponentsProc.ToggleModal(false, modalBuyPrivezo);
        }
        
        /// <summary>
        /// Shows the buy-token modal from the "Buy" button. It relies on modalBuyPrivezo having
        /// been captured and passed to CreateModal in OnAfterRenderAsync.
        /// </summary>
        private async Task OpenBuyNowModal()
        {
            await ComponentsProc.ToggleModal(true, modalBuyPrivezo);
        }



        /// <summary>
        /// Runs the fetches after the first render rather than before it. The order is dashboard
        /// data, re-render, modal registration, then the base URL. Later renders fall straight
        /// through to the base call.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // An exception here is outside the try below, so it ends the method before
                // CreateModal and the settings request run.
                this.Model = await this.ApiDataClient.Get<DashboardInfoModel>("api/profile/dashboard", false);
                // Needed because finishing OnAfterRenderAsync does not by itself trigger another
                // render, so without this call the greeting would not appear until some other
                // event re-rendered the page.
                StateHasChanged();

                // This runs after the first render, which always emits the modal markup whatever
                // Model holds, so modalBuyPrivezo is already captured here.
                await this.ComponentsProc.CreateModal(modalBuyPrivezo);

                // A failing settings request is caught and ignored. MainWebsiteBaseUrl then stays
                // null and the "token" and "welcome-gift" links remain relative paths.
                try
                {
                    var result = await ApiDataClient.Get<SingleResultModel>("api/settings/mainsite", false);
                    // A null result changes nothing and skips the re-render.
                    if (result != null)
                    {
                        // An empty or whitespace value is stored as is. GenerateLinkToWebsite
                        // treats it the same as an unset base and returns the path unchanged.
                        MainWebsiteBaseUrl = result.Single;
                        StateHasChanged();
                    }
                }
                catch (Exception)
                {
                } 
            }

            // Called on every render, including the first, after this page's own work.
            await base.OnAfterRenderAsync(firstRender);
        }


        /// <summary>
        /// Joins the main-site base URL and a path with exactly one slash between them. Example:
        /// base "site/" and path "/token" give "site/token", while an unset base returns "token"
        /// unchanged. Only one slash is stripped on each side, so base "site//" gives
        /// "site//token". The path must be non-null whenever a base is set, because StartsWith is
        /// called on it.
        /// </summary>
        private string GenerateLinkToWebsite(string path)
        {
            var result = path;
            if (!string.IsNullOrWhiteSpace(MainWebsiteBaseUrl))
            {
                // The trimmed value is stored back into the property rather than into a local, so
                // every later call, and every later render, sees the shortened base.
                if (MainWebsiteBaseUrl.EndsWith("/"))
                {
                    MainWebsiteBaseUrl = MainWebsiteBaseUrl.Remove(MainWebsiteBaseUrl.Length - 1, 1);
                }

                // This trims only the local copy of the path. The caller's string is unaffected.
                if (path.StartsWith("/"))
                {
                    path = path.Remove(0, 1);
                }

                // With base "site" and path "welcome-gift" this gives "site/welcome-gift".
                result = $"{MainWebsiteBaseUrl}/{path}";
            }

            return result;
        }

        /// <summary>
        /// Runs again after each StateHasChanged. The integer passed to each builder call is a
        /// fixed sequence number that Blazor uses to match frames between renders, so new markup
        /// needs new unused numbers, and existing numbers must not be renumbered by hand.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // The page title is the localized "Dashboard" text, a " | " separator, then the
            // localized "PageTitle" text.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, Localizer["Dashboard"]);
                title.AddContent(3, " | ");
                title.AddContent(4, Localizer["PageTitle"]);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\n\n");

            builder.OpenComponent<PageClassComponent>(6);
            builder.AddAttribute(7, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n\n");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "dashboard--landing");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "page-title-bar");
            // The avatar wrapper is emitted on every render, even while it is empty, so the title
            // bar keeps its structure before Model loads.
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "avatar-wraper");
            // The avatar and "Welcome" heading appear only once the dashboard request has returned
            // a model. Until then this wrapper renders empty.
            if (Model != null)
            {
                builder.OpenElement(15, "img");
                builder.AddAttribute(16, "class", "avatar");
                builder.AddAttribute(17, "src", Model.AvatarUrl);
                builder.AddAttribute(18, "alt", "avatar");
                builder.CloseElement();
                builder.AddMarkupContent(19, "\n            ");
                builder.OpenElement(20, "h1");
                builder.AddAttribute(21, "class", "title");
                builder.AddContent(22, "Welcome ");
                builder.OpenElement(23, "span");
                builder.AddAttribute(24, "class", "type--theme-primary");
                builder.AddContent(25, Model.Username);
                builder.AddContent(26, "!");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n    ");
            // Fixed markup with an in-app link to profile setup. It is emitted as one frame, so
            // its contents do not take part in diffing.
            builder.AddMarkupContent(28, "<div class=\"button-group\"><a href=\"/dashboard/profile/setup\" class=\"btn btn--primary\" type=\"button\">Edit My Profile</a></div>");
            builder.CloseElement();
            builder.AddMarkupContent(29, "\n\n");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "body-content-wrapper");

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "body-content-item content-get-started");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "content-inner");
            builder.AddMarkupContent(36, "<div class=\"title-wrapper\"><img src=\"../img/internal/token-icon.svg\" alt=\"token-icon\">\n                <div class=\"area-title\">Get Started with PRIVEZO</div></div>\n            ");
            // Static feature list with no bound values. Editing its text needs no change to
            // sequence numbers as long as it stays a single AddMarkupContent call.
            builder.AddMarkupContent(37, "<div class=\"features\"><ul class=\"list-unstyled list-item-wrapper\"><li class=\"single-list-item\"><div class=\"title\">Hold PRIVEZO to:</div></li>\n                    <li class=\"single-list-item\"><i class=\"icon icon-n-check\"></i>\n                        <span class=\"text\">\n                            Pay no transaction fees on Stellar network *\n                        </span></li>\n                    <li class=\"single-list-item\"><i class=\"icon icon-n-check\"></i>\n                        <span class=\"text\">Enjoy early access to exclusive drops <span class=\"coming-soon\">Coming Soon!</span></span></li>\n                    <li class=\"single-list-item\"><i class=\"icon icon-n-check\"></i>\n                        <span class=\"text\">Vote for featured content <span class=\"coming-soon\">Coming Soon!</span></span></li></ul>\n                <ul class=\"list-unstyled list-item-wrapper\"><li class=\"single-list-item\"><div class=\"title\">Get paid in PRIVEZO to:</div></li>\n                    <li class=\"single-list-item\"><i class=\"icon icon-n-check\"></i>\n                        <span class=\"text\">Receive 20% of platform fee returned in PRIVEZO, in a scheduled monthly airdrop</span></li></ul></div>\n            ");
            // The button group holds the modal-opening button and the main-site "Learn More" link.
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "button-group");
            builder.OpenElement(40, "button");
            builder.AddAttribute(41, "class", "btn btn--primary");
            builder.AddAttribute(42, "type", "button");
            // Opens the buy-token modal through ComponentsProc, not through a data attribute. That
            // needs modalBuyPrivezo, which is set once the first render is done.
            builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenBuyNowModal));
            builder.AddMarkupContent(44, "<span class=\"btn-text\"> Buy PRIVEZO </span>");
            builder.CloseElement();
            builder.AddMarkupContent(45, "\n                ");
            builder.OpenElement(46, "a");
            builder.AddAttribute(47, "class", "btn btn--outline-gray");
            // Recomputed on every render: relative "token" on the first paint, and an absolute
            // main-site URL after the settings request succeeds and StateHasChanged re-renders.
            builder.AddAttribute(48, "href", GenerateLinkToWebsite("token"));
            builder.AddMarkupContent(49, "<span class=\"btn-text\">Learn More</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, "\n            ");
            builder.AddMarkupContent(51, "<div class=\"text-center mt-5\"><p>\n                    * Must be holder of $100 PRIVEZO or more\n                </p></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n    \n    ");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "body-content-item brawta-welcome");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "content-inner");
            builder.AddMarkupContent(57, "<i class=\"icon icon-present\"></i>\n            ");
            builder.AddMarkupContent(58, "<div class=\"area-title\">Buy Your First NFT to Claim Welcome Bonus!</div>\n            ");
            builder.OpenElement(59, "p");
            builder.AddAttribute(60, "class", "description");
            builder.AddMarkupContent(61, "\n                Buy your first NFT on Privezo Market to be eligible to claim 100\n                free PRIVEZO. ");
            builder.OpenElement(62, "a");
            // Opens in a new tab and goes through the same base-URL joining as the other main-site
            // links.
            builder.AddAttribute(63, "href", GenerateLinkToWebsite("welcome-gift"));
            builder.AddAttribute(64, "target", "_blank");
            builder.AddContent(65, "Terms and Conditions");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(66, "\n            ");
            // Plain in-app link; it is not passed through GenerateLinkToWebsite.
            builder.AddMarkupContent(67, "<a href=\"/explore\" class=\"btn btn--outline-gray\"><span class=\"btn-text\">\n                    Explore\n                    Marketplace\n                </span></a>");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.AddMarkupContent(68, "\n\n");

            // Container for every modal on the page. It is closed just before the outer landing
            // div at the end of the method.
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "user-action-component");

            // The only modal that C# code controls. The other dialogs below are fixed markup.
            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "modal fade modal--default modal--lg modal--privezo-token");
            builder.AddAttribute(73, "id", "modalPrivezoToken");
            builder.AddAttribute(74, "tabindex", "-1");
            builder.AddAttribute(75, "aria-labelledby", "modalPrivezoTokenLabel");
            builder.AddAttribute(76, "aria-hidden", "true");
            // This capture is what fills modalBuyPrivezo. It runs on each render, so the field
            // always points at the element currently in the DOM.
            builder.AddElementReferenceCapture(77, reference => modalBuyPrivezo = reference);
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "modal-dialog modal-dialog-centered");
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "modal-content");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "modal-header");
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "modal-title-bar");
            builder.AddAttribute(86, "id", "modalPrivezoTokenLabel");
            builder.AddMarkupContent(87, "<span class=\"title-bar-image\"><img class=\"img-fluid\" src=\"../img/internal/token-icon.svg\" alt=\"token-icon\"></span>\n                    ");
            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "content");
            builder.AddMarkupContent(90, "<span class=\"title\">Buy PRIVEZO Token</span>\n                        ");
            builder.OpenElement(91, "p");
            builder.AddAttribute(92, "class", "description");
            builder.AddMarkupContent(93, "\n                            Powering the Privezo NFT Marketplace ");
            builder.OpenElement(94, "a");
            // Carries both a click handler and an href: clicking hides the modal through
            // ComponentsProc while the browser follows the main-site link.
            builder.AddAttribute(95, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseBuyNowModal));
            builder.AddAttribute(96, "href", GenerateLinkToWebsite("token"));
            builder.AddContent(97, "Learn More");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // This close button is dismissed through its data-bs-dismiss attribute, not through
            // CloseBuyNowModal.
            builder.AddMarkupContent(98, "\n                <button type=\"button\" class=\"btn-close btn-close--light\" data-bs-dismiss=\"modal\" aria-label=\"Close\"></button>");
            builder.CloseElement();
            builder.AddMarkupContent(99, "\n            ");
            // Static modal body with external exchange and explorer links, all opened in new tabs.
            builder.AddMarkupContent(100, "<div class=\"modal-body\"><div class=\"client-top\"><div class=\"title\">Get on Stellar DEX</div>\n                    <p class=\"description\">\n                        Make sure the home domain is \"privezo.market\" when you add the PRIVEZO\n                        trustline.\n                    </p>\n                    <span class=\"item-url\">\n                        View on\n                        <a href=\"https://stellar.expert/explorer/public/asset/PRIVEZO-GAX3LO7FXA6UYUI5XIHNO5YPN24MPI5QX3ZM475NFXZQKGPZXZBMR53K-1\" target=\"_blank\">\n                            Network Explorer\n                            <i class=\"icon icon-launch\"></i></a></span></div>\n                <ul class=\"clients list-unstyled\"><li class=\"single-list-item\"><a class=\"img-fluid\" href=\"https://lobstr.co/\" target=\"_blank\"><img class=\"client-img img-fluid\" src=\"../img/internal/lobstr.svg\" alt=\"lobstr\"></a></li>\n                    <li class=\"single-list-item\"><a class=\"img-fluid\" href=\"https://stellarterm.com/exchange/PRIVEZO-GAX3LO7FXA6UYUI5XIHNO5YPN24MPI5QX3ZM475NFXZQKGPZXZBMR53K/XLM-native\" target=\"_blank\"><img class=\"client-img img-fluid\" src=\"../img/internal/stellarterm.svg\" alt=\"stellarterm\"></a></li></ul>\n                <ul class=\"clients clients--v2 list-unstyled\"><li class=\"single-list-item\"><span class=\"title\">Buy PRIVEZO on a<br>Centralized Exchange</span>\n                        <a href=\"https://www.bitmart.com/trade/en?symbol=PRIVEZO_USDT\" target=\"_blank\"><img class=\"img-fluid client-img\" src=\"../img/internal/bitmart.svg\" alt=\"bitmart\"></a></li></ul></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(101, "\n\n\n\n");

            // The dashboard-configuration modal and the two terms modals below are emitted as
            // fixed markup. No element reference or event handler is attached to them here, so
            // showing or dismissing them depends only on their data-bs attributes.
            builder.AddMarkupContent(102, "<div class=\"modal fade modal--default modal--lg modal--configure-dashboard\" id=\"configDashboardModal\" tabindex=\"-1\" aria-labelledby=\"configDashboardModalLabel\" aria-hidden=\"true\"><div class=\"modal-dialog modal-dialog-centered\"><div class=\"modal-content\"><div class=\"modal-header\"><div class=\"modal-title\" id=\"configDashboardModalLabel\"><i class=\"icon icon-settings-gear\"></i>Configure Your Dashboard\n                </div>\n                <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"modal\" aria-label=\"Close\"></button></div>\n            <div class=\"modal-body\"><div class=\"single-item\"><div class=\"title\">Get Started with PRIVEZO</div>\n                    <div class=\"switcher switcher--v2\"><input type=\"checkbox\" checked id=\"switchGetStarted\">\n                        <label for=\"switchGetStarted\"></label></div></div>\n                \n                <div class=\"single-item\"><div class=\"title\">Welcome Bonus</div>\n                    <div class=\"switcher switcher--v2\"><input type=\"checkbox\" checked id=\"switchWelcomeBrawta\">\n                        <label for=\"switchWelcomeBrawta\"></label></div></div>\n                \n\n                <div class=\"stats\"><div class=\"title\">Stats</div>\n                    <div class=\"wrapper\"><div class=\"single-item\"><div class=\"subsection-title\">Sales</div>\n                            <div class=\"switcher switcher--v2\"><input type=\"checkbox\" id=\"switchSales\" checked>\n                                <label for=\"switchSales\"></label></div></div>\n                        \n                        <div class=\"single-item\"><div class=\"subsection-title\">Listings</div>\n                            <div class=\"switcher switcher--v2\"><input type=\"checkbox\" id=\"switchListings\" checked>\n                                <label for=\"switchListings\"></label></div></div>\n                        \n                        <div class=\"single-item\"><div class=\"subsection-title\">Views</div>\n                            <div class=\"switcher switcher--v2\"><input type=\"checkbox\" id=\"switchViews\" checked>\n                                <label for=\"switchViews\"></label></div></div>\n                        \n                        <div class=\"single-item\"><div class=\"subsection-title\">Offers Received</div>\n                            <div class=\"switcher switcher--v2\"><input type=\"checkbox\" id=\"switchOffersRecieved\" checked>\n                                <label for=\"switchOffersRecieved\"></label></div></div>\n                        \n                        <div class=\"single-item\"><div class=\"subsection-title\">Purchases</div>\n                            <div class=\"switcher switcher--v2\"><input type=\"checkbox\" id=\"switchPurchases\" checked>\n                                <label for=\"switchPurchases\"></label></div></div>\n                        \n                        <div class=\"single-item\"><div class=\"subsection-title\">Offers Made</div>\n                            <div class=\"switcher switcher--v2\"><input type=\"checkbox\" id=\"switchOffersMade\" checked>\n                                <label for=\"switchOffersMade\"></label></div></div></div></div></div>\n            <div class=\"modal-footer\"><div class=\"button-group\"><button class=\"btn btn--primary\"><span class=\"btn-text\">Save Changes</span></button>\n                    <button type=\"button\" class=\"btn btn--outline-gray\" data-bs-dismiss=\"modal\" aria-label=\"Close\"><span class=\"btn-text\">Cancel</span></button></div></div></div></div></div>\n\n\n\n");
            builder.AddMarkupContent(103, "<div class=\"modal fade modal--default\" id=\"modalWelcomeBrawtaTerms\" tabindex=\"-1\" aria-labelledby=\"modalWelcomeBrawtaTermsLabel\" aria-hidden=\"true\"><div class=\"modal-dialog modal-dialog-centered\"><div class=\"modal-content\"><div class=\"modal-header\"><div class=\"modal-title\" id=\"modalWelcomeBrawtaTermsLabel\">Terms and Conditions</div>\n                <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"modal\" aria-label=\"Close\"></button></div>\n            <div class=\"modal-body\"><div class=\"modal-body-message\"><p>\n                        Any user, after buying an NFT on Privezo Market for the first time, will be eligible to\n                        claim 100 free PRIVEZO. There are exactly 10,000 claims available, a total allocation\n                        of 1\n                        million PRIVEZO.\n                        Claims are available on a first-come, first-serve basis, and after exactly 10,000\n                        claims\n                        have been completed, those who were eligible but did not claim will no longer be\n                        eligible.\n                    </p></div></div></div></div></div>\n\n\n\n");
            builder.AddMarkupContent(104, "<div class=\"modal fade modal--default\" id=\"modalBrawtaRewardsTerms\" tabindex=\"-1\" aria-labelledby=\"modalBrawtaRewardsTermsLabel\" aria-hidden=\"true\"><div class=\"modal-dialog modal-dialog-centered\"><div class=\"modal-content\"><div class=\"modal-header\"><div class=\"modal-title\" id=\"modalBrawtaRewardsTermsLabel\">Terms and Conditions</div>\n                <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"modal\" aria-label=\"Close\"></button></div>\n            <div class=\"modal-body\"><div class=\"modal-body-message\"><p>\n                        Requires a Stellar wallet connected with a PRIVEZO balance that qualifies. All wallets\n                        holding a balance of PRIVEZO purchased in private and/or presale are eligible for\n                        Presale\n                        Brawta. There are two tiers of bonus, one for holding atleast 80% of presale\n                        balance,\n                        and one for holding at least 70% of presale balance. If presale balance held falls\n                        below\n                        70%, Presale Brawta eligibility is forfeited.\n                        The balance will be updated once a month, when the Brawta payments are made (6th of\n                        every month.)\n                    </p></div></div></div></div></div>");

            // Closes the modal container opened for user-action-component.
            builder.CloseElement();
            // Closes the dashboard--landing div opened at the start of the page markup.
            builder.CloseElement();
        }
    }
}
