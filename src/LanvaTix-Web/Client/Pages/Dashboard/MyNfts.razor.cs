/*
 * Renders the signed-in user's NFT page as three tabs: created, for sale and collected. After the
 * first render, OnAfterRenderAsync asks the API for the username. Until a non-blank name arrives,
 * BuildRenderTree shows only a loading component; once UserName is set, StateHasChanged re-renders
 * with the tab header and one list component per tab. Tab switching happens in markup through
 * data-bs-toggle, so all three lists are built together and the inactive panes are only hidden.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Components.Nft;
using LanvaTix.Customer.Web.Client.Shared;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    [Authorize]
    [Layout(typeof(LayoutDashboard))]
    [Route("/dashboard/mynfts")]
    public class MyNfts : PrivezoPageComponent
    {
        /// <summary>
        /// Controls which branch BuildRenderTree takes and is passed down to the created and
        /// for-sale lists. It stays null if the request returns null or a blank name.
        /// </summary>
        public string? UserName { get; set; }

        /// <summary>
        /// The username is requested only after the first render, so the first paint always shows
        /// the loading component.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var usernameResult = await this.ApiDataClient.Get<SingleResultModel>("api/profile/username", false);
                // A null result or a blank name leaves UserName unset, and the page keeps showing
                // the loading component with no further request.
                if (usernameResult != null && !string.IsNullOrWhiteSpace(usernameResult.Single))
                {
                    UserName = usernameResult.Single;
                    // Needed because finishing OnAfterRenderAsync does not trigger a new render on
                    // its own.
                    StateHasChanged();
                }
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageClassComponent>(0);
            builder.AddAttribute(1, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n\n");

            builder.OpenComponent<PageTitle>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(5, Localizer["Profile"]);
                title.AddContent(6, " | ");
                title.AddContent(7, Localizer["PageTitle"]);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "dashboard--nft-tiles");
            builder.AddMarkupContent(11, "<div class=\"page-title-bar page-title-bar--v2\"><h1 class=\"title\">My NFTs</h1>\n        <a href=\"/create/single\" class=\"btn btn--primary\"><span class=\"btn-text\">Create Item</span></a></div>\n    \n    ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "body-content-wrapper gradient--light");
            // The same blank check as in OnAfterRenderAsync, so the tabs render only for a name
            // that passed that check.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                builder.OpenComponent<PrivezoLoading>(14);
                builder.CloseComponent();
            }
            else
            {
                // Each tab's href, such as "#list-sale", must match the id of a pane below for the
                // tab to switch. Renaming one side means renaming the other.
                builder.AddMarkupContent(15, "<div class=\"tabs\"><div class=\"container-fluid\"><div class=\"row\"><div class=\"col-12\"><div class=\"tabs-header list-group\" role=\"tablist\"><a class=\"single-list-item active\" data-bs-toggle=\"list\" href=\"#list-created\" role=\"tab\" aria-controls=\"list-created\"><i class=\"icon icon-fresh-minting\"></i>Created\n                                </a>\n\n                                <a class=\"single-list-item\" data-bs-toggle=\"list\" href=\"#list-sale\" role=\"tab\" aria-controls=\"list-sale\"><i class=\"icon icon-tag-2\"></i>For\n                                    Sale\n                                </a>\n\n                                <a class=\"single-list-item\" data-bs-toggle=\"list\" href=\"#list-collected\" role=\"tab\" aria-controls=\"list-collected\"><i class=\"icon icon-folder-check\"></i>Collected\n                                </a></div></div></div></div></div>\n            ");

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "tab-content");

                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "tab-pane fade show active");
                builder.AddAttribute(20, "id", "list-created");
                // The created tab uses PrivezoCollections, while the other two tabs use
                // PrivezoNftItems. Each tab receives its item type as a nullable enum value.
                builder.OpenComponent<PrivezoCollections>(21);
                builder.AddAttribute(22, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.Created);
                builder.AddAttribute(23, "UserName", UserName);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(24, "\n                \n                ");

                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "tab-pane fade");
                builder.AddAttribute(27, "id", "list-sale");
                builder.OpenComponent<PrivezoNftItems>(28);
                builder.AddAttribute(29, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.ForSale);
                builder.AddAttribute(30, "UserName", UserName);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(31, "\n                \n                ");

                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "tab-pane fade");
                builder.AddAttribute(34, "id", "list-collected");
                builder.OpenComponent<PrivezoNftItems>(35);
                builder.AddAttribute(36, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.Collected);
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
            }
            // Closes body-content-wrapper, which holds either the loading component or the tabs.
            builder.CloseElement();

            // Closes the dashboard--nft-tiles div opened at the top of the page markup.
            builder.CloseElement();
        }
    }
}
