/*
 * Shows a browsable, filterable list of users that is fetched from the server in pages and shown
 * as cards, with a curation filter, a username search, a sort dropdown, a refresh button and a
 * "Load More" button. Startup and every UI handler change SearchModel or SortBy and then call
 * PullData. PullData either resets Model and starts from offset zero, or keeps the loaded items
 * and asks for the next batch. It posts SearchModel to "api/users", appends what comes back to
 * Model and triggers a render. BuildRenderTree builds the markup by hand from helper methods, and
 * each helper owns its own block of sequence numbers. The render reads Model, IsLoading and
 * IsLoadingMore to choose between placeholders, cards and a not-found panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Humanizer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using LanvaTix.Customer.Web.Client.Razor.Components;
using Enums = LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using LanvaTix.Customer.Web.Client.Razor.Models;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
using Syncfusion.Blazor.Inputs;

namespace LanvaTix.Customer.Web.Client.Pages.Explore
{
    /// <summary>
    /// The second template binds an optional trailing segment to IsPrivezoExclusive, and
    /// OnInitializedAsync turns any non-blank value into the exclusive-only filter.
    /// </summary>
    [Route("/explore/users")]
    [Route("/explore/users/{IsPrivezoExclusive}")]
    public class Users : PrivezoPageComponent
    {
        /// <summary>
        /// Only checked for being non-blank; the text itself is never read, so any value in the
        /// segment switches the filter on.
        /// </summary>
        [Parameter] public string IsPrivezoExclusive { set; get; }

        /// <summary>
        /// True while LoadMore waits for the next batch; RenderResults then draws placeholders
        /// where the Load More button was.
        /// </summary>
        public bool IsLoadingMore { get; set; } = false;

        /// <summary>
        /// Paired with the two button class properties below; SetGridLarge and SetGridSmall always
        /// leave "active" on exactly one of them.
        /// </summary>
        public string CssGridSize { get; set; }

        public string CssGridSizeBtnLg { get; set; } = "active";

        public string CssGridSizeBtnSm { get; set; }

        public PrivezoDropDownMenu ddlSortBy { get; set; }

        private string NftSortBy { get; set; }

        /// <summary>
        /// Appended as-is to the request URL. It starts out null, and string concatenation turns
        /// null into nothing, so the first request ends in "sort=".
        /// </summary>
        public string SortBy { get; set; }

        /// <summary>
        /// Accumulates pages: Total holds the server's count from the first response after a reset,
        /// and Items grows with each Load More. It starts non-null with an empty list, so a render
        /// before the first fetch does not hit a null.
        /// </summary>
        public Web.Shared.Models.Api.GridResultModel<UserGridModel> Model { get; set; } =
            new Web.Shared.Models.Api.GridResultModel<UserGridModel>()
            {
                Items = new List<UserGridModel>()
            };

        /// <summary>
        /// Sent as the POST body on every fetch and bound to the sidebar form; ClearSearch replaces
        /// it with a fresh instance.
        /// </summary>
        public UserGridSearchModel SearchModel { get; set; } = new UserGridSearchModel();

        /// <summary>
        /// True during a resetting fetch. While it is set, RenderResults hides the result count and
        /// shows 50 placeholder cards.
        /// </summary>
        public bool IsLoading { get; set; } = false;

        /// <summary>
        /// The exclusive flag is set before the first PullData, so the very first request already
        /// carries the filter from the route.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            DefineInitialDDL();

            if(!string.IsNullOrWhiteSpace(IsPrivezoExclusive))
            {
                SearchModel.IsExclusiveOnly = true;
            }

            await PullData(true);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Run at startup and again by ClearSearch, so both paths start from the same default sort
        /// label.
        /// </summary>
        private void DefineInitialDDL()
        {
            NftSortBy = "Recently Listed";
        }

        /// <summary>
        /// Restarts the list from offset zero with the current SearchModel. The Apply button and
        /// DoCurationChange both call it.
        /// </summary>
        public async Task DoSearch()
        {
            PullData(true);
        }

        /// <summary>
        /// Restarts the list from offset zero. ChangeSorting calls it once SortBy holds the new
        /// value.
        /// </summary>
        public async Task DoSort()
        {
            PullData(true);
        }

        /// <summary>
        /// Called by the refresh button in the filter bar. It reloads from offset zero and keeps
        /// the current filters and sort.
        /// </summary>
        public async Task RefreshData()
        {
            await PullData(true);
        }

        /// <summary>
        /// Fetches one batch and merges it into Model. With isResetGrid true the grid is emptied
        /// first and the server is asked for items from zero. With false the loaded items are kept
        /// and their count is the offset, so the new batch is appended.
        /// </summary>
        private async Task PullData(bool isResetGrid = false)
        {
            try
            {
                if (isResetGrid)
                {
                    // The render is forced before the request is awaited, so placeholders replace
                    // the old cards at once instead of after the response.
                    IsLoading = true;
                    StateHasChanged();

                    // Setting Total to 0 here is what makes the branch below send count=0 and take
                    // Total from the coming response.
                    this.Model = new Web.Shared.Models.Api.GridResultModel<UserGridModel>()
                    {
                        Items = new List<UserGridModel>(),
                        Total = 0
                    };
                }

                var url = "api/users?sort=" + SortBy;

                // Total is 0 right after a reset, or when the server reported no matches.
                // Otherwise the number of loaded items is the offset: with 50 cards on screen the
                // URL becomes "api/users?sort=...&count=50".
                if (Model.Total == 0)
                {
                    url += "&count=0";
                }
                else if (Model.Items != null)
                {
                    url = $"{url}&count={Model.Items.Count}";
                }

                // Posts SearchModel as the body and reads the result as the same grid model type;
                // any exception is handled by the catch below.
                var resultData =
                    await this.ApiDataClient
                        .Post<UserGridSearchModel, Web.Shared.Models.Api.GridResultModel<UserGridModel>>(url, SearchModel, false);

                if (resultData != null && resultData.Items != null)
                {
                    // Only the first response after a reset sets Total. Later pages append items
                    // but leave the shown count as it was.
                    if (this.Model.Total == 0)
                    {
                        this.Model.Total = resultData.Total;
                    }

                    // Items are appended rather than replaced, which is why every fresh search
                    // goes through the reset branch first.
                    this.Model.Items.AddRange(resultData.Items);
                }
                // Cleared even when the response or its Items was null, so the page leaves the
                // placeholder state either way.
                IsLoading = false;
                StateHasChanged();
            }
            catch (Exception)
            {
                // On any failure the grid becomes empty with Total 0. The next render therefore
                // takes the not-found branch, which offers "Back to All Users".
                this.Model = new Web.Shared.Models.Api.GridResultModel<UserGridModel>()
                {
                    Items = new List<UserGridModel>(),
                    Total = 0
                };
                IsLoading = false;
            }
        }

        /// <summary>
        /// Clears the small-tile class and moves "active" to the large button.
        /// </summary>
        private void SetGridLarge()
        {
            CssGridSize = string.Empty;
            CssGridSizeBtnSm = string.Empty;
            CssGridSizeBtnLg = "active";
        }

        /// <summary>
        /// Adds the "tile-small" class to the grid and moves "active" to the small button.
        /// </summary>
        private void SetGridSmall()
        {
            CssGridSize = "tile-small";
            CssGridSizeBtnLg = string.Empty;
            CssGridSizeBtnSm = "active";
        }

        /// <summary>
        /// The starting value matches the Value of the first ListSortBy entry, so the dropdown
        /// opens with "Recently Created" selected. The dropdown writes changes back through
        /// SelectedValueChanged.
        /// </summary>
        public string SortBySelected = "DateCreated desc";

        /// <summary>
        /// Each Value is what ChangeSorting stores in SortBy and what is then sent as the sort
        /// query parameter, e.g. "Views desc" for "Most Views".
        /// </summary>
        private List<DropdownListItem> ListSortBy = new()
        {
            new DropdownListItem()
            {
                Text = "Recently Created",
                Value = "DateCreated desc",
                Icon = ""
            },
            new DropdownListItem()
            {
                Text = "Most Views",
                Value = "Views desc",
                Icon = ""
            },
            new DropdownListItem()
            {
                Text = "Most Favorites",
                Value = "Favorites desc",
                Icon = ""
            }
        };

        /// <summary>
        /// Refetches only when the selection really changes. A null or blank choice is stored as an
        /// empty string. Example: if SortBy is still null and the dropdown reports "", then null !=
        /// "" holds, SortBy becomes "" and one fetch runs.
        /// </summary>
        private async Task ChangeSorting(string valueSelected)
        {
            if (SortBy != valueSelected)
            {
                if (!string.IsNullOrWhiteSpace(valueSelected))
                {
                    SortBy = valueSelected;
                }
                else
                {
                    SortBy = string.Empty;
                }

                await DoSort();
            }
        }

        /// <summary>
        /// Shared by the mobile and desktop toggle buttons; the sidebar is opened and closed
        /// through JavaScript interop rather than by component state.
        /// </summary>
        private async Task ToggleFilter()
        {
            await InteropProcessor.ToggleSidebarFilter();
        }

        /// <summary>
        /// The comparison stops a radio click that keeps the current curation from reloading the
        /// grid; only a real switch resets the list.
        /// </summary>
        private async Task DoCurationChange(bool isChecked)
        {
            if (this.SearchModel.IsExclusiveOnly != isChecked)
            {
                this.SearchModel.IsExclusiveOnly = isChecked;
                await DoSearch();
            }
        }

        /// <summary>
        /// IsLoadingMore is set and rendered before the await, so the Load More button gives way to
        /// placeholders while the next batch loads.
        /// </summary>
        private async Task LoadMore()
        {
            this.IsLoadingMore = true;
            this.StateHasChanged();

            // Passing false keeps the current items, so PullData uses their count as the offset
            // and appends the new batch.
            await PullData(false);

            // Cleared after the batch arrives. The re-render that Blazor runs when this
            // EventCallback completes brings back the button, or drops it once everything is
            // loaded.
            this.IsLoadingMore = false;
        }

        /// <summary>
        /// The new SearchModel drops the username text and the exclusive flag. SortBy is not
        /// touched, so the current sort order still applies to the reloaded list.
        /// </summary>
        private async Task ClearSearch(){
            this.SearchModel = new UserGridSearchModel();

            DefineInitialDDL();
            
            await PullData(true);
        }

        /// <summary>
        /// Blazor compares the tree between renders by sequence number, so each call site keeps a
        /// fixed number. The helpers use separate ranges: head 0–27, sidebar 33–120, filter bar
        /// 124–174 and results 176–221, with this method filling the gaps.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderHead(builder);

            builder.AddMarkupContent(28, "\n\n");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "page page-inner page--users");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "main sidebar-container");

            RenderSidebar(builder);

            builder.AddMarkupContent(121, "\n\n\n\n");
            builder.OpenElement(122, "section");
            builder.AddAttribute(123, "class", "sidebar-container-body");

            RenderFilterBar(builder);

            builder.AddMarkupContent(175, "\n    \n    ");

            RenderResults(builder);

            // These three closes end, in order, the body section, the sidebar container div and
            // the outer page div opened above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Sets the browser tab title and the social and search meta tags. og:url takes
        /// NavManager.Uri, so it reflects the address actually visited, including an optional
        /// exclusive segment.
        /// </summary>
        private void RenderHead(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(title =>
            {
                // The title is built from two localized entries joined by " | ", so changing
                // either resource key changes the tab text.
                title.AddContent(2, Localizer["Users"].Value);
                title.AddContent(3, " | ");
                title.AddContent(4, Localizer["PageTitle"].Value);
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(5, "\n");

            builder.OpenComponent<HeadContent>(6);
            builder.AddAttribute(7, "ChildContent", new RenderFragment(head =>
            {
                head.AddMarkupContent(8, "<meta name=\"description\" content=\"Privezo NFT Marketplace Users\">\n\n    ");

                head.OpenElement(9, "meta");
                head.AddAttribute(10, "property", "og:title");
                head.AddAttribute(11, "content", "Privezo Market | Users");
                head.CloseElement();

                head.AddMarkupContent(12, "\n    <meta property=\"og:description\" content=\"Privezo NFT Marketplace Users\">\n    <meta property=\"og:type\" content=\"article\">\n    <meta property=\"og:image:alt\" content=\"Privezo NFT Marketplace\">\n    <meta property=\"og:site_name\" content=\"Privezo NFT Marketplace\">\n    ");

                head.OpenElement(13, "meta");
                head.AddAttribute(14, "property", "og:url");
                head.AddAttribute(15, "content", NavManager.Uri);
                head.CloseElement();

                head.AddMarkupContent(16, "\n\n    <meta name=\"twitter:card\" content=\"summary_large_image\">\n    ");

                head.OpenElement(17, "meta");
                head.AddAttribute(18, "name", "twitter:site");
                head.AddAttribute(19, "content", new MarkupString("@privezo_market"));
                head.CloseElement();

                head.AddMarkupContent(20, "\n    <meta name=\"twitter:image:alt\" content=\"Privezo NFT Marketplace Users\">\n\n    ");

                head.OpenElement(21, "meta");
                head.AddAttribute(22, "itemprop", "name");
                head.AddAttribute(23, "content", "Privezo Market | Users");
                head.CloseElement();

                head.AddMarkupContent(24, "\n    <meta itemprop=\"description\" content=\"Privezo NFT Marketplace Users\">");
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(25, "\n\n");

            builder.OpenComponent<PageClassComponent>(26);
            builder.AddAttribute(27, "CssClass", "");
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits the mobile filter toggle, then the off-canvas aside. The aside holds a header with
        /// the desktop toggle and a form bound to SearchModel that contains the curation and
        /// username filters.
        /// </summary>
        private void RenderSidebar(RenderTreeBuilder builder)
        {
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "offcanvas-toggler-button--mobile");
            builder.OpenComponent<PrivezoButton>(35);
            builder.AddAttribute(36, "CssClass", "toggler-button-mobile offcanvas-toggler-mobile--filter");
            builder.AddAttribute(37, "OnClick", EventCallback.Factory.Create(this, ToggleFilter));
            builder.AddAttribute(38, "ChildContent", new RenderFragment(content =>
            {
                content.AddMarkupContent(39, "<i class=\"icon icon-options\"></i>Filter\n    ");
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(40, "\n\n\n\n\n");

            builder.OpenElement(41, "aside");
            builder.AddAttribute(42, "class", "sidebar sidebar-offcanvas--filter");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "sidebar-offcanvas");

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "offcanvas-header");
            builder.OpenComponent<PrivezoButton>(47);
            builder.AddAttribute(48, "CssClass", "offcanvas-header-title");
            builder.AddAttribute(49, "ChildContent", new RenderFragment(content =>
            {
                content.AddMarkupContent(50, "<div class=\"header-title--desktop\"><i class=\"icon icon-options\"></i>Filter</div>\n                ");
                content.AddMarkupContent(51, "<button class=\"pills-clear--mobile\">Clear All</button>");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(52, "\n            ");
            builder.OpenComponent<PrivezoButton>(53);
            builder.AddAttribute(54, "CssClass", "toggler-button-desktop toggler-button-desktop--filter");
            builder.AddAttribute(55, "OnClick", EventCallback.Factory.Create(this, ToggleFilter));
            builder.AddAttribute(56, "ChildContent", new RenderFragment(content =>
            {
                content.AddMarkupContent(57, "<i class=\"offcanvas-toggler-icon-desktop icon icon-arrow-left\"></i>\n                ");
                content.AddMarkupContent(58, "<div class=\"offcanvas-toggler-mobile--done\">Done</div>");
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(59, "\n        \n        ");

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "offcanvas-body");
            // The form receives SearchModel as its model, and both filter blocks inside the
            // Controls fragment read and write that same instance.
            builder.OpenComponent<PrivezoForm>(62);
            builder.AddAttribute(63, "Model", SearchModel);
            builder.AddAttribute(64, "class", "form needs-validation");
            builder.AddAttribute(65, "Controls", new RenderFragment(form =>
            {
                RenderCurationFilter(form);
                form.AddMarkupContent(101, "\n                    ");
                RenderUserSearchFilter(form);
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Two radios share the name "curation", and IsExclusiveOnly decides which one carries
        /// "checked". Each branch has its own sequence numbers, so the diff treats the checked and
        /// unchecked inputs as different elements.
        /// </summary>
        private void RenderCurationFilter(RenderTreeBuilder form)
        {
            form.OpenComponent<PrivezoFilter>(66);
            form.AddAttribute(67, "Title", "Curation");
            form.AddAttribute(68, "Class", "item-curation");
            form.AddAttribute(69, "Controls", new RenderFragment(filter =>
            {
                filter.OpenElement(70, "label");
                filter.AddAttribute(71, "class", "form-radio-label");
                // Only the unchecked radio in a group can raise a change event. Here that is
                // Featured while all users are shown, and its handler passes true;
                // DoCurationChange then reloads the grid.
                if (!SearchModel.IsExclusiveOnly)
                {
                    filter.OpenElement(72, "input");
                    filter.AddAttribute(73, "name", "curation");
                    filter.AddAttribute(74, "class", "form-radio-field");
                    filter.AddAttribute(75, "type", "radio");
                    filter.AddAttribute(76, "checked");
                    filter.AddAttribute(77, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => DoCurationChange(true)));
                    filter.CloseElement();
                }
                else
                {
                    filter.OpenElement(78, "input");
                    filter.AddAttribute(79, "name", "curation");
                    filter.AddAttribute(80, "class", "form-radio-field");
                    filter.AddAttribute(81, "type", "radio");
                    filter.AddAttribute(82, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => DoCurationChange(false)));
                    filter.CloseElement();
                }
                filter.AddMarkupContent(83, "<i class=\"form-radio-button\"></i>\n                                ");
                filter.AddMarkupContent(84, "<span class=\"text\">All Users</span>");
                filter.CloseElement();

                filter.AddMarkupContent(85, "\n                            ");

                filter.OpenElement(86, "label");
                filter.AddAttribute(87, "class", "form-radio-label");
                // Mirror of the block above: while the exclusive filter is on, the unchecked "All
                // Users" radio passes false to switch it off.
                if (SearchModel.IsExclusiveOnly)
                {
                    filter.OpenElement(88, "input");
                    filter.AddAttribute(89, "name", "curation");
                    filter.AddAttribute(90, "class", "form-radio-field");
                    filter.AddAttribute(91, "type", "radio");
                    filter.AddAttribute(92, "checked");
                    filter.AddAttribute(93, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => DoCurationChange(false)));
                    filter.CloseElement();
                }
                else
                {
                    filter.OpenElement(94, "input");
                    filter.AddAttribute(95, "name", "curation");
                    filter.AddAttribute(96, "class", "form-radio-field");
                    filter.AddAttribute(97, "type", "radio");
                    filter.AddAttribute(98, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => DoCurationChange(true)));
                    filter.CloseElement();
                }
                filter.AddMarkupContent(99, "<i class=\"form-radio-button\"></i>\n                                ");
                filter.AddMarkupContent(100, "<span class=\"text\">\n                                    Privezo Featured <i class=\"icon icon-privezo-featured\"></i></span>");
                filter.CloseElement();
            }));
            form.CloseComponent();
        }

        /// <summary>
        /// Typing only updates SearchModel.Username; nothing is fetched until the Apply button
        /// calls DoSearch.
        /// </summary>
        private void RenderUserSearchFilter(RenderTreeBuilder form)
        {
            form.OpenComponent<PrivezoFilter>(102);
            form.AddAttribute(103, "Title", "Users");
            form.AddAttribute(104, "Class", "sidebar-creators");
            form.AddAttribute(105, "Controls", new RenderFragment(filter =>
            {
                filter.OpenElement(106, "div");
                filter.AddAttribute(107, "class", "form-input form-input-search");
                filter.AddMarkupContent(108, "<i class=\"icon icon-zoom\"></i>\n                                ");
                filter.OpenElement(109, "input");
                filter.AddAttribute(110, "class", "form-control");
                filter.AddAttribute(111, "type", "search");
                filter.AddAttribute(112, "placeholder", "Search Users");
                filter.AddAttribute(113, "value", BindConverter.FormatValue(SearchModel.Username));
                // The binder runs on onchange, i.e. when the browser commits the value (typically
                // on blur or Enter), not on each keystroke.
                filter.AddAttribute(114, "onchange", EventCallback.Factory.CreateBinder(this, value => SearchModel.Username = value, SearchModel.Username));
                // Tells the renderer that the browser changes "value" itself, so later diffs
                // compare against what the user typed.
                filter.SetUpdatesAttributeName("value");
                filter.CloseElement();
                filter.CloseElement();

                filter.AddMarkupContent(115, "\n                            ");

                filter.OpenElement(116, "button");
                filter.AddAttribute(117, "type", "button");
                filter.AddAttribute(118, "class", "btn btn--outline-dark");
                filter.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoSearch));
                filter.AddContent(120, "Apply");
                filter.CloseElement();
            }));
            form.CloseComponent();
        }

        /// <summary>
        /// Draws the tab row linking to the sibling explore pages, with the Users tab marked
        /// active, plus the sort dropdown and the refresh button.
        /// </summary>
        private void RenderFilterBar(RenderTreeBuilder builder)
        {
            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", "filter-bar body-top space");
            builder.OpenElement(126, "div");
            builder.AddAttribute(127, "class", "container-fluid");
            builder.OpenElement(128, "div");
            builder.AddAttribute(129, "class", "row");
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "col-12");
            builder.OpenElement(132, "div");
            builder.AddAttribute(133, "class", "filter-wrapper");

            builder.OpenElement(134, "div");
            builder.AddAttribute(135, "class", "filter-bar-item--left");
            builder.OpenElement(136, "div");
            builder.AddAttribute(137, "class", "filter-tab btn-group");

            builder.OpenComponent<PrivezoButtonLink>(138);
            builder.AddAttribute(139, "Href", "/explore");
            builder.AddAttribute(140, "Text", "NFTs");
            builder.AddAttribute(141, "Theme", Enums.Theme.Tab);
            builder.AddAttribute(142, "Size", Enums.ButtonSize.Medium);
            builder.CloseComponent();

            builder.AddMarkupContent(143, "\n                                ");

            builder.OpenComponent<PrivezoButtonLink>(144);
            builder.AddAttribute(145, "Href", "/explore/collections");
            builder.AddAttribute(146, "Text", "Collections");
            builder.AddAttribute(147, "Theme", Enums.Theme.Tab);
            builder.AddAttribute(148, "Size", Enums.ButtonSize.Medium);
            builder.CloseComponent();

            builder.AddMarkupContent(149, "\n                                ");

            builder.OpenComponent<PrivezoButtonLink>(150);
            builder.AddAttribute(151, "Href", "/explore/users");
            builder.AddAttribute(152, "Text", "Users");
            builder.AddAttribute(153, "Theme", Enums.Theme.Tab);
            builder.AddAttribute(154, "IsActive", true);
            builder.AddAttribute(155, "Size", Enums.ButtonSize.Medium);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(156, "\n                        \n                        ");

            builder.OpenElement(157, "div");
            builder.AddAttribute(158, "class", "filter-bar-item--right");
            builder.OpenElement(159, "div");
            builder.AddAttribute(160, "class", "filter-sorting");
            builder.OpenElement(161, "div");
            builder.AddAttribute(162, "class", "filter-sorting-item");
            builder.OpenComponent<PrivezoDropDownList>(163);
            builder.AddAttribute(164, "ListItems", ListSortBy);
            // The dropdown reports the chosen item's Value to ChangeSorting; "Favorites desc", for
            // example, becomes the sort parameter of the next request.
            builder.AddAttribute(165, "ValueChanged", EventCallback.Factory.Create<string>(this, ChangeSorting));
            builder.AddAttribute(166, "Width", "220px");
            builder.AddAttribute(167, "PopupWidth", "270px");
            builder.AddAttribute(168, "SelectedValue", SortBySelected);
            builder.AddAttribute(169, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => SortBySelected = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(170, "\n                        ");

            builder.OpenElement(171, "div");
            builder.AddAttribute(172, "class", "filter-sorting-item");
            builder.OpenComponent<PrivezoRefreshButton>(173);
            builder.AddAttribute(174, "OnRefreshClick", EventCallback.Factory.Create(this, RefreshData));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders the result count, then the grid in one of four states: placeholders while
        /// loading, user cards with optional Load More, a not-found panel, or placeholders if Model
        /// is null.
        /// </summary>
        private void RenderResults(RenderTreeBuilder builder)
        {
            builder.OpenElement(176, "div");
            builder.AddAttribute(177, "class", "container-fluid body-bottom space");

            builder.OpenElement(178, "div");
            builder.AddAttribute(179, "class", "row pill--search");
            builder.OpenElement(180, "div");
            builder.AddAttribute(181, "class", "col-12");
            builder.OpenElement(182, "div");
            builder.AddAttribute(183, "class", "total-result");
            // The count is hidden during a reset fetch, so it never shows the 0 that PullData sets
            // before the response arrives.
            if (Model != null && !IsLoading)
            {
                builder.OpenElement(184, "span");
                // "n0" formats with group separators and no decimals for the current culture; 1234
                // shows as "1,234" under en-US.
                builder.AddContent(185, Model.Total.ToString("n0"));
                builder.AddContent(186, " results");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(187, "\n        \n\n        ");

            builder.OpenElement(188, "div");
            builder.AddAttribute(189, "class", "row tile-fluid tile-row tile-row--artist");
            if (Model != null)
            {
                if (IsLoading)
                {
                    builder.OpenComponent<PrivezoCardUserPlaceholder>(190);
                    builder.AddAttribute(191, "Count", 50);
                    builder.CloseComponent();
                }
                else if (Model.Items != null && Model.Items.Any())
                {
                    // The same sequence numbers repeat on every iteration, as Blazor expects
                    // inside loops; without keys, cards are matched by their position.
                    foreach (var user in Model.Items)
                    {
                        builder.OpenElement(192, "div");
                        builder.AddAttribute(193, "class", "tile-col");
                        builder.OpenComponent<PrivezoCardUser>(194);
                        builder.AddAttribute(195, "Model", user);
                        builder.CloseComponent();
                        builder.CloseElement();
                    }

                    // Load More appears only while the server's total exceeds the loaded count.
                    // With Total 120 and 50 loaded the button shows; once 120 are loaded it is
                    // gone.
                    if (Model.Total > Model.Items.Count)
                    {
                        if (!IsLoadingMore)
                        {
                            builder.OpenElement(196, "div");
                            builder.AddAttribute(197, "class", "load-more-item");
                            builder.OpenComponent<PrivezoButton>(198);
                            builder.AddAttribute(199, "Theme", Enums.Theme.OutlineDark);
                            builder.AddAttribute(200, "Text", "Load More");
                            builder.AddAttribute(201, "Size", Enums.ButtonSize.Large);
                            builder.AddAttribute(202, "OnClick", EventCallback.Factory.Create(this, LoadMore));
                            builder.CloseComponent();
                            builder.CloseElement();
                        }
                        else
                        {
                            // Placeholders are added after the existing cards while LoadMore runs,
                            // so the cards already loaded stay visible.
                            builder.OpenComponent<PrivezoCardUserPlaceholder>(203);
                            builder.AddAttribute(204, "Count", 50);
                            builder.CloseComponent();
                        }
                    }
                }
                else
                {
                    // Reached when loading is done and Items is null or empty, including after a
                    // failed fetch; its button calls ClearSearch to drop the filters and reload.
                    builder.OpenElement(205, "div");
                    builder.AddAttribute(206, "class", "content--not-found");
                    builder.OpenElement(207, "div");
                    builder.AddAttribute(208, "class", "body-content-item");
                    builder.OpenElement(209, "div");
                    builder.AddAttribute(210, "class", "content-inner");
                    builder.AddMarkupContent(211, "<h2 class=\"area-title\">No Users Found</h2>\n                                ");
                    builder.AddMarkupContent(212, "<p class=\"description\">Try expanding your search</p>\n                                ");
                    builder.OpenElement(213, "div");
                    builder.AddAttribute(214, "class", "space");
                    builder.OpenComponent<PrivezoButton>(215);
                    builder.AddAttribute(216, "OnClick", EventCallback.Factory.Create(this, ClearSearch));
                    builder.AddAttribute(217, "Text", "Back to All Users");
                    builder.AddAttribute(218, "Theme", Enums.Theme.Primary);
                    builder.AddAttribute(219, "Size", Enums.ButtonSize.Small);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            else
            {
                // Fallback for a null Model, shown with the same 50 placeholders as a normal load.
                builder.OpenComponent<PrivezoCardUserPlaceholder>(220);
                builder.AddAttribute(221, "Count", 50);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
