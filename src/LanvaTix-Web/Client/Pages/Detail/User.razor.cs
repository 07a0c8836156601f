/*
 * Renders a user's public profile page. It loads the profile from the API by the route's user
 * name, reuses a model saved during prerendering when one is available, and shows a placeholder
 * layout while a request is pending. The page contains the head and meta tags, a back link, the
 * cover, the avatar, the description, the social links, and four tabs of item lists. After the
 * profile has rendered, the tab and fragment from the route are applied once. This refreshes that
 * tab's list component through a reference captured during rendering, then scrolls to the
 * fragment. Model, IsLoading and SelectedTab are the shared state that the lifecycle methods set
 * and BuildRenderTree reads.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanvaTix.Customer.Web.Client.Business.Processors;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Components.Nft;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;

namespace LanvaTix.Customer.Web.Client.Pages.Detail;

/// <summary>
/// The first template takes only the user name. The second needs both a tab segment and a fragment
/// segment; with only one of them, neither template matches. Route values bind to the parameters
/// below by name, ignoring case.
/// </summary>
[Microsoft.AspNetCore.Components.Route("/user/{Username}")]
[Microsoft.AspNetCore.Components.Route("/user/{Username}/{tabtoselect}/{fragment}")]
public class User : LanvaTix.Customer.Web.Client.Razor.Components.PrivezoPageComponent
{
    /// <summary>
    /// This is a static skeleton of the profile layout, using placeholder-glow elements in place of
    /// the cover, avatar, text, followers and social icons. BuildRenderTree emits it as one markup
    /// block whenever IsLoading is true.
    /// </summary>
    private const string LoadingPlaceholderMarkup =
        "<section class=\"user-node-body\"><div class=\"container-fluid node-cover node-cover--v2 privezo-placeholder\"><div class=\"row\"><div class=\"col-12\"><div class=\"node-cover-wrapper\"><div class=\"cover-img-wrapper\"><div class=\"img-fluid node-cover-img placeholder-glow\"></div></div>\n                        <div class=\"cover-inner\"><ul class=\"toolbar-wrapper toolbar--action list-unstyled\"><li class=\"single-list-item\"><button class=\"btn--activity-alert\"><i class=\"icon placeholder-glow\"></i></button></li>\n                                <li class=\"single-list-item\"><button><i class=\"icon placeholder-glow\"></i></button></li></ul></div></div></div></div></div>\n        \n        " +
        "<div class=\"node-details node-details--v2 privezo-placeholder\"><div class=\"container\"><div class=\"row\"><div class=\"col-12 col-xl-10 mx-auto\"><div class=\"node-details-wrapper\"><div class=\"content-left\"><div class=\"avatar-wrapper\"><div class=\"avatar placeholder-glow\"></div></div>\n                                <h1 class=\"title placeholder-glow\"></h1>\n                                <ul class=\"username-wallet-id list-unstyled\"><li class=\"placeholder-glow col-6\"></li>\n                                    <li class=\"placeholder-glow col-6\"></li></ul>\n                                <div class=\"button-group\"><button class=\"btn placeholder-glow col-4\"></button>\n                                    <button class=\"btn placeholder-glow btn--oval\"></button>\n                                    <button class=\"btn placeholder-glow btn--oval\"></button></div></div>\n                            \n                            " +
        "<div class=\"content-right\"><div class=\"item-description\"><p class=\"placeholder-glow placeholder-xs my-2\"></p>\n                                    <p class=\"placeholder-glow placeholder-xs my-2 col-10\"></p>\n                                    <p class=\"placeholder-glow placeholder-xs my-2 col-11\"></p>\n                                    <p class=\"placeholder-glow placeholder-xs my-2 col-9\"></p>\n                                    <p class=\"placeholder-glow placeholder-xs my-2 col-5\"></p></div>\n                                <div class=\"user-joining-date placeholder-glow placeholder-lg col-3\"></div>\n                                " +
        "<div class=\"right--bottom-content\"><div class=\"bottom-content-item\"><ul class=\"user-followers-following list-unstyled\"><li class=\"user-followers col-4\"><button class=\"value placeholder-glow col-8 mb-2\"></button>\n\n                                                <span class=\"placeholder-glow\"></span></li>\n                                            <li class=\"user-followers col-4\"><button class=\"value placeholder-glow col-8 mb-2\"></button>\n                                                <span class=\"placeholder-glow\"></span></li></ul>\n                                        " +
        "<ul class=\"list-unstyled icon-social icon-social--v2\"><li class=\"single-icon\"><a href=\"#\"><i class=\"icon placeholder-glow\"></i></a></li>\n                                            <li class=\"single-icon\"><a href=\"#\"><i class=\"icon placeholder-glow\"></i></a></li>\n                                            <li class=\"single-icon\"><a href=\"#\"><i class=\"icon placeholder-glow\"></i></a></li>\n                                            <li class=\"single-icon\"><a href=\"#\"><i class=\"icon placeholder-glow\"></i></a></li>\n                                            <li class=\"single-icon\"><a href=\"#\"><i class=\"icon placeholder-glow\"></i></a></li></ul></div>\n                                    " +
        "<div class=\"bottom-content-item followed-by\"><div class=\"title placeholder-glow placeholder-lg col-4\"></div>\n                                        <ul class=\"list-unstyled followed-by-items\"><li class=\"avatar-wraper single-list-item\"><a href=\"#\" class=\"avatar-wraper\"><div class=\"avatar placeholder-glow\"></div></a></li>\n                                            <li class=\"avatar-wraper single-list-item\"><a href=\"#\" class=\"avatar-wraper\"><div class=\"avatar placeholder-glow\"></div></a></li>\n                                            <li class=\"avatar-wraper single-list-item\"><a href=\"#\" class=\"avatar-wraper\"><div class=\"avatar placeholder-glow\"></div></a></li>\n                                            <li class=\"avatar-wraper single-list-item\"><a href=\"#\" class=\"avatar-wraper\"><div class=\"avatar placeholder-glow\"></div></a></li>\n                                            <li class=\"avatar-wraper single-list-item\"><a href=\"#\" class=\"avatar-wraper\"><div class=\"avatar placeholder-glow\"></div></a></li></ul>\n                                        <div class=\"other-followers placeholder-glow placeholder-sm col-8\"></div></div></div></div></div></div></div></div></div></section>";

    /// <summary>
    /// Forms the API path in PullData, so a new value on the same component instance causes a fresh
    /// fetch in OnParametersSetAsync.
    /// </summary>
    [Parameter]
    public string Username { get; set; }

    /// <summary>
    /// Raw text of the tab segment. It is parsed into SelectedTab, ignoring case; text that does
    /// not parse is ignored.
    /// </summary>
    [Parameter]
    public string Tabtoselect { get; set; }

    /// <summary>
    /// When not blank, it is passed to ComponentsProc.ScrollToItem after the selected tab has been
    /// refreshed.
    /// </summary>
    [Parameter]
    public string Fragment { get; set; }

    /// <summary>
    /// Set from the route and by each Load method. It chooses the "active" header, the "show
    /// active" pane, and which list OnAfterRenderAsync refreshes.
    /// </summary>
    public UserTabs SelectedTab { get; set; }

    /// <summary>
    /// Chooses whether the Created pane renders the collections component (true) or the item list
    /// (false). Each of those children receives a callback that flips it to the other view.
    /// </summary>
    public bool IsShowingCreatedCollections { get; set; }

    /// <summary>
    /// False keeps the description clipped to 100 pixels with a "Show More" button. True shows it
    /// in full with "Show Less".
    /// </summary>
    public bool IsShowMoreDescription { get; set; }

    /// <summary>
    /// Null before the first load, when the API returns nothing, or after a failed request. Every
    /// part of the render that reads it is guarded by a null check. It is also the value saved
    /// under the "datamodel" key.
    /// </summary>
    public UserDetailModel Model { get; set; }

    /// <summary>
    /// True only between the start and end of PullData. While it is set, the placeholder markup
    /// replaces the profile.
    /// </summary>
    public bool IsLoading { get; set; }

    /// <summary>
    /// These four references are filled by reference capture in BuildRenderTree. They stay null
    /// until a render with a loaded model has run. The Created one is only captured while the item
    /// list, not the collections view, is shown.
    /// </summary>
    public PrivezoNftItems NftItemsFavorites { get; set; }

    public PrivezoNftItems NftItemsCreated { get; set; }

    public PrivezoNftItems NftItemsForSale { get; set; }

    public PrivezoNftItems NftItemsCollected { get; set; }

    // True until OnParametersSetAsync has read the route's tab, so the tab and fragment are shown after that load only.
    private bool isTabShown = true;

    /// <summary>
    /// Registers the save callback, then either restores a saved model or fetches one. Base
    /// initialization runs last, after Model has been set.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // PersistModel will run when component state is persisted, which lets a prerendered model
        // be handed to the interactive render. The returned subscription is kept in
        // persistingSubscription.
        persistingSubscription = ApplicationState.RegisterOnPersisting(PersistModel);
        // If a model was saved under "datamodel", it is taken back and no request is made.
        // isFromPrerender is then set so that the first OnParametersSetAsync also skips its fetch.
        if (!ApplicationState.TryTakeFromJson<UserDetailModel>("datamodel", out var userDetailModel))
        {
            await PullData();
        }
        else
        {
            Model = userDetailModel;
            isFromPrerender = true;
        }

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Saves the current Model, possibly null, as JSON under the same "datamodel" key that
    /// OnInitializedAsync reads. It does nothing asynchronous, so it returns a completed task.
    /// </summary>
    private Task PersistModel()
    {
        ApplicationState.PersistAsJson("datamodel", Model);

        return Task.CompletedTask;
    }


    /// <summary>
    /// Runs after every render, but the block acts only once per parameter set. It waits for a
    /// render in which loading has finished and a model exists, because only then have the tab list
    /// components rendered and their references been captured.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The tab and fragment of the route are shown once, when the user has loaded.
        if (!isTabShown && !IsLoading && Model != null)
        {
            // The flag is set before the awaits so that renders caused by the refresh below do not
            // enter this block again.
            isTabShown = true;
            // Example: with a route tab segment of "collected", the Collected list is refreshed.
            // Created has no case, because its list is the only one rendered without
            // IsDelayLoadData.
            await (SelectedTab switch
            {
                UserTabs.ForSale => LoadForSale(SelectedTab),
                UserTabs.Collected => LoadCollected(SelectedTab),
                UserTabs.Favorited => LoadFavorites(SelectedTab),
                _ => Task.CompletedTask
            });
            // The scroll is requested only after the selected tab's refresh has completed.
            await ScrollToFragment();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Runs after OnInitializedAsync on the first render, and again whenever the route values
    /// change while this component stays mounted, such as when moving from one user's page to
    /// another.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // Re-arms OnAfterRenderAsync so the tab and fragment of this parameter set are applied
        // once the data has loaded.
        isTabShown = false;
        // Matching ignores case, so "forsale" gives ForSale. Enum.TryParse also accepts numeric
        // text. A missing or unmatched value leaves SelectedTab as it was.
        if (Enum.TryParse(Tabtoselect, true, out UserTabs tab))
        {
            SelectedTab = tab;
        }

        // Only the first parameters pass after a restored model skips the fetch. Setting the flag
        // to false means every later parameter change fetches again.
        if (isFromPrerender)
        {
            isFromPrerender = !isFromPrerender;
        }
        else
        {
            await PullData();
        }

        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// A null, empty or whitespace fragment leads to no scroll call.
    /// </summary>
    private async Task ScrollToFragment()
    {
        if (!string.IsNullOrWhiteSpace(Fragment))
        {
            await ComponentsProc.ScrollToItem(Fragment);
        }
    }

    /// <summary>
    /// Loads the profile for Username into Model, switching IsLoading around the request and
    /// forcing renders so the placeholder shows while it waits.
    /// </summary>
    private async Task PullData()
    {
        try
        {
            // StateHasChanged is called before the request so the placeholder is drawn while the
            // await is pending, not only when the method finishes.
            IsLoading = true;
            StateHasChanged();
            // The user name is inserted into the path as given, without encoding.
            var url = $"api/users/detail/{Username}";

            Model = await ApiDataClient.Get<UserDetailModel>(url);
            // A null response shows an error toast and leaves for the users list. The loading flag
            // is still cleared below, so the current render shows neither the placeholder nor the
            // profile.
            if (Model == null)
            {
                await ComponentsProc.ShowToast(ToastType.Error, "User not found");
                NavManager.NavigateTo("/explore/users");
            }
            IsLoading = false;
            StateHasChanged();
        }
        catch (Exception)
        {
            // On any exception, Model is cleared so the page renders only the breadcrumb and the
            // empty page frame. No toast is shown.
            Model = null;
            IsLoading = false;
        }
    }


    /// <summary>
    /// Toggled by both the "Show More" and the "Show Less" buttons, each of which triggers a
    /// re-render through its event callback.
    /// </summary>
    private void DoShowMoreDescription()
    {
        IsShowMoreDescription = !IsShowMoreDescription;
    }

    /// <summary>
    /// Accepts only absolute URIs with the http or https scheme. A value with no scheme, such as a
    /// bare host name, fails to parse as absolute. An ftp address parses but fails the scheme
    /// check.
    /// </summary>
    private static bool IsWebUrl(string value)
    {
        return Uri.TryCreate(value, UriKind.Absolute, out var uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    /// <summary>
    /// Passed to the collections view as SetUserCreatedNfts so that view can switch the Created
    /// pane back to the item list.
    /// </summary>
    private void SetCreatedToNfts()
    {
        IsShowingCreatedCollections = false;
    }

    /// <summary>
    /// Passed to the Created item list as SetUserCreatedCollections so it can switch the pane to
    /// the collections view.
    /// </summary>
    private void SetCreatedToCollections()
    {
        IsShowingCreatedCollections = true;
    }

    /// <summary>
    /// Copies the full address, not the shortened text shown on screen, then confirms with a toast.
    /// The copy button is rendered only when WalletAddress is not blank.
    /// </summary>
    private async Task CopyWallet()
    {
        await InteropProcessor.CopyClipboard(Model.WalletAddress);
        await ComponentsProc.ShowToast(ToastType.Success, "Address copied");
    }

    /// <summary>
    /// Each Load method sets the tab before awaiting the refresh. The tab header and pane can then
    /// switch in the render that happens while the refresh is still pending.
    /// </summary>
    private async Task LoadFavorites(UserTabs userTabs)
    {
        SelectedTab = userTabs;
        await NftItemsFavorites.RefreshData();
    }

    /// <summary>
    /// Used both by the Collected tab header and by OnAfterRenderAsync when the route asks for the
    /// Collected tab.
    /// </summary>
    private async Task LoadCollected(UserTabs userTabs)
    {
        SelectedTab = userTabs;
        await NftItemsCollected.RefreshData();
    }

    /// <summary>
    /// Used both by the For Sale tab header and by OnAfterRenderAsync when the route asks for that
    /// tab.
    /// </summary>
    private async Task LoadForSale(UserTabs userTabs)
    {
        SelectedTab = userTabs;
        await NftItemsForSale.RefreshData();
    }

    /// <summary>
    /// Reached only from the Created tab header. If the Created pane shows collections, the item
    /// list reference still points to the last captured instance, or is null if none has been
    /// captured.
    /// </summary>
    private async Task LoadCreated(UserTabs userTabs)
    {
        SelectedTab = userTabs;
        await NftItemsCreated.RefreshData();
    }

    /// <summary>
    /// Builds the page by hand in render-tree form. The numeric sequence values are fixed per
    /// source position, and Blazor's diff uses them to match frames between renders. A new frame
    /// needs its own constant number, and numbers must not be computed at run time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        // Example: with UserName "abc", the title reads "User - abc | " followed by the localized
        // "PageTitle" text. With no model, it reads "User  | " followed by that text.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
        {
            title.AddContent(2, "User ");
            title.AddContent(3, Model != null ? "- " + Model.UserName : string.Empty);
            title.AddContent(4, " | ");
            title.AddContent(5, Localizer["PageTitle"]);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\n");

        builder.OpenComponent<HeadContent>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(head =>
        {
            // All description, Open Graph, Twitter and itemprop meta tags are emitted only once a
            // model exists. During loading or after a failure, the head gets none of them.
            if (Model != null)
            {
                head.OpenElement(9, "meta");
                head.AddAttribute(10, "name", "description");
                head.AddAttribute(11, "content", Model.Description);
                head.CloseElement();
                head.OpenElement(12, "meta");
                head.AddAttribute(13, "property", "og:title");
                head.AddAttribute(14, "content", "Privezo Market | " + Model.UserName);
                head.CloseElement();
                head.AddMarkupContent(15, "\n        ");
                head.OpenElement(16, "meta");
                head.AddAttribute(17, "property", "og:description");
                head.AddAttribute(18, "content", Model.DescriptionSocial);
                head.CloseElement();
                head.AddMarkupContent(19, "\n        <meta property=\"og:type\" content=\"article\">\n        ");
                head.OpenElement(20, "meta");
                head.AddAttribute(21, "property", "og:image");
                head.AddAttribute(22, "content", Model.CoverPhoto);
                head.CloseElement();
                head.AddMarkupContent(23, "\n        <meta property=\"og:image:alt\" content=\"Privezo NFT Marketplace User\">\n        <meta property=\"og:site_name\" content=\"Privezo NFT Marketplace\">\n        ");
                head.OpenElement(24, "meta");
                head.AddAttribute(25, "property", "og:url");
                // og:url is the full address currently in the browser, including any tab and
                // fragment segments.
                head.AddAttribute(26, "content", NavManager.Uri);
                head.CloseElement();
                head.AddMarkupContent(27, "<meta name=\"twitter:card\" content=\"summary_large_image\">\n        ");
                head.OpenElement(28, "meta");
                head.AddAttribute(29, "name", "twitter:site");
                head.AddAttribute(30, "content", new MarkupString("@privezo_market"));
                head.CloseElement();
                head.AddMarkupContent(31, "\n        <meta name=\"twitter:image:alt\" content=\"Privezo NFT Marketplace User\">");
                head.OpenElement(32, "meta");
                head.AddAttribute(33, "itemprop", "name");
                head.AddAttribute(34, "content", "Privezo Market | " + Model.UserName);
                head.CloseElement();
                head.AddMarkupContent(35, "\n        ");
                head.OpenElement(36, "meta");
                head.AddAttribute(37, "itemprop", "description");
                head.AddAttribute(38, "content", Model.DescriptionSocial);
                head.CloseElement();
                head.AddMarkupContent(39, "\n        ");
                head.OpenElement(40, "meta");
                head.AddAttribute(41, "itemprop", "image");
                head.AddAttribute(42, "content", Model.CoverPhoto);
                head.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(43, "\n\n");

        builder.OpenComponent<PageClassComponent>(44);
        builder.AddAttribute(45, "CssClass", "");
        builder.CloseComponent();
        builder.AddMarkupContent(46, "\n\n");

        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "page page-inner page--node-user");
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "main");
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "container");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "row");
        builder.OpenElement(55, "div");
        builder.AddAttribute(56, "class", "col-12");
        builder.OpenElement(57, "ol");
        builder.AddAttribute(58, "class", "breadcrumb breadcrumb--v2");
        builder.OpenElement(59, "li");
        builder.AddAttribute(60, "class", "breadcrumb-item active");
        // A setting chooses between a button that calls NavigateBack and a plain link to the users
        // list. Both show the same arrow and text.
        if (AppSettings.NavigationCanNavigateBack)
        {
            builder.OpenElement(61, "button");
            builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateBack));
            builder.AddMarkupContent(63, "<i class=\"icon icon-left-arrow\"></i>Go Back");
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(64, "<a href=\"/explore/users\"><i class=\"icon icon-left-arrow\"></i>Go Back</a>");
        }
        // These five closes end the li, ol, col-12, row and container opened for the breadcrumb.
        // The page and main divs stay open until the end of the method.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // There are three outcomes: the placeholder while loading, the full profile when a model
        // exists, and nothing further otherwise.
        if (IsLoading)
        {
            builder.AddMarkupContent(65, LoadingPlaceholderMarkup);
        }
        else if (Model != null)
        {
            // The section holds the cover and details blocks. It is closed before the tab block,
            // which follows it as a sibling inside main.
            builder.OpenElement(66, "section");
            builder.AddAttribute(67, "class", "user-node-body");

            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "container-fluid node-cover node-cover--v2");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "row");
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "col-12");
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "node-cover-wrapper");
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "cover-img-wrapper");
            builder.OpenElement(78, "img");
            builder.AddAttribute(79, "class", "img-fluid node-cover-img");
            // The cover photo URL is used directly as the image source. The same value feeds the
            // og:image and itemprop image meta tags.
            builder.AddAttribute(80, "src", Model.CoverPhoto);
            builder.AddAttribute(81, "alt", "img");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(82, "\n                        ");
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "cover-inner");
            builder.OpenElement(85, "ul");
            builder.AddAttribute(86, "class", "toolbar-wrapper toolbar--action list-unstyled");
            builder.OpenElement(87, "li");
            builder.AddAttribute(88, "class", "single-list-item");
            // The share component is told it is sharing a user. Its behaviour lives in that
            // component.
            builder.OpenComponent<PrivezoShare>(89);
            builder.AddAttribute(90, "ShareType", ShareType.User);
            builder.AddAttribute(91, "CssClassButton", "");
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(92, "\n        \n        ");

            builder.OpenElement(93, "div");
            builder.AddAttribute(94, "class", "node-details node-details--v2");
            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", "container");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "row");
            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "class", "col-12 col-xl-10 mx-auto");
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "class", "node-details-wrapper");

            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "class", "content-left");
            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "avatar-wrapper");
            builder.OpenElement(107, "img");
            builder.AddAttribute(108, "class", "avatar");
            builder.AddAttribute(109, "src", Model.Avatar);
            builder.AddAttribute(110, "alt", "avatar");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(111, "\n                                ");
            builder.OpenElement(112, "h1");
            builder.AddAttribute(113, "class", "title");
            // The heading shows DisplayName, while the handle line below shows UserName with an
            // "@" prefix.
            builder.AddContent(114, Model.DisplayName);
            // The verified mark is wrapped in a tooltip and added inside the h1, right after the
            // display name.
            if (Model.IsVerifiedArtist)
            {
                builder.OpenComponent<PrivezoTooltip>(115);
                builder.AddAttribute(116, "TooltipText", "Privezo Verified");
                builder.AddAttribute(117, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.AddMarkupContent(118, "<i class=\"icon-color icon icon-verify-sign verified-icon\"></i>");
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(119, "\n                                ");
            builder.OpenElement(120, "ul");
            builder.AddAttribute(121, "class", "username-wallet-id list-unstyled");
            builder.OpenElement(122, "li");
            builder.AddAttribute(123, "class", "username");
            builder.AddContent(124, new MarkupString("@"));
            builder.AddContent(125, Model.UserName);
            builder.CloseElement();
            // Without a wallet address, the whole li is left out, including the copy button, so
            // CopyWallet cannot run with a blank address.
            if (!string.IsNullOrWhiteSpace(Model.WalletAddress))
            {
                builder.OpenElement(126, "li");
                builder.AddAttribute(127, "class", "wallet-id");
                builder.AddMarkupContent(128, "<span class=\"connected-blockchain\"><i class=\"icon icon-eth\"></i></span>\n                                            ");
                builder.OpenElement(129, "span");
                builder.AddAttribute(130, "class", "wallet-id-text");
                // Only the shortened form is displayed. CopyWallet copies the full value.
                builder.AddContent(131, StringProcessor.ShortenWalletAddress(Model.WalletAddress));
                builder.CloseElement();
                builder.AddMarkupContent(132, "\n                                            ");
                builder.OpenElement(133, "button");
                builder.AddAttribute(134, "class", "wallet-id-copy");
                // Creating the callback with this as receiver makes the page re-render after the
                // copy completes.
                builder.AddAttribute(135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyWallet));
                builder.AddMarkupContent(136, "<i class=\"icon icon-copy-2-2\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(137, "\n                            \n                            ");

            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "content-right");
            builder.OpenElement(140, "div");
            builder.AddAttribute(141, "class", "item-description");
            // In the collapsed state, the HTML description is clipped by a fixed 100 pixel height.
            // The ellipsis and "Show More" button depend on the plain Description field, not on
            // the HTML one.
            if (!IsShowMoreDescription)
            {
                builder.OpenElement(142, "div");
                builder.AddAttribute(143, "style", "max-height:100px;overflow: hidden;");
                // The cast makes DescriptionHtml render as raw markup instead of encoded text.
                builder.AddContent(144, (MarkupString)Model.DescriptionHtml);
                if (!string.IsNullOrWhiteSpace(Model.Description))
                {
                    builder.AddMarkupContent(145, "<span class=\"show-more-dots\">...</span>");
                }
                builder.AddMarkupContent(146, "<br>");
                builder.CloseElement();
                // With a blank plain Description there is no button, so the clipped view cannot be
                // expanded.
                if (!string.IsNullOrWhiteSpace(Model.Description))
                {
                    builder.OpenElement(147, "button");
                    builder.AddAttribute(148, "class", "content-expand hover--text");
                    builder.AddAttribute(149, "type", "button");
                    builder.AddAttribute(150, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoShowMoreDescription));
                    builder.AddMarkupContent(151, "\n                                                Show More >\n                                            ");
                    builder.CloseElement();
                }
            }
            else
            {
                // The expanded view renders the same raw HTML without the height limit. It always
                // offers "Show Less", whatever Description holds.
                builder.AddContent(152, (MarkupString)Model.DescriptionHtml);
                builder.AddMarkupContent(153, "<br>\n                                        ");
                builder.OpenElement(154, "button");
                builder.AddAttribute(155, "class", "content-expand hover--text");
                builder.AddAttribute(156, "type", "button");
                builder.AddAttribute(157, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoShowMoreDescription));
                builder.AddMarkupContent(158, "\n                                            Show Less &lt;\n                                        ");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(159, "\n                                ");
            builder.OpenElement(160, "div");
            builder.AddAttribute(161, "class", "user-joining-date");
            builder.AddContent(162, "Joined ");
            // JoinDate is added as content, so its text comes from its own string conversion.
            builder.AddContent(163, Model.JoinDate);
            builder.CloseElement();
            builder.AddMarkupContent(164, "\n                                ");
            builder.OpenElement(165, "div");
            builder.AddAttribute(166, "class", "right--bottom-content");
            builder.OpenElement(167, "div");
            builder.AddAttribute(168, "class", "bottom-content-item");
            builder.OpenElement(169, "ul");
            builder.AddAttribute(170, "class", "list-unstyled icon-social icon-social--v2");
            // Each social link is included only when its handle is not blank. The handle is
            // appended to the service's base address as given.
            if (!string.IsNullOrWhiteSpace(Model.SocialTwitter))
            {
                builder.OpenElement(171, "li");
                builder.AddAttribute(172, "class", "single-icon");
                builder.OpenElement(173, "a");
                builder.AddAttribute(174, "href", "https://www.twitter.com/" + Model.SocialTwitter);
                builder.AddAttribute(175, "target", "_blank");
                builder.AddMarkupContent(176, "<i class=\"icon icon-logo-twitter\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(Model.SocialInstagram))
            {
                builder.OpenElement(177, "li");
                builder.AddAttribute(178, "class", "single-icon");
                builder.OpenElement(179, "a");
                builder.AddAttribute(180, "href", "https://www.instagram.com/" + Model.SocialInstagram);
                builder.AddAttribute(181, "target", "_blank");
                builder.AddMarkupContent(182, "<i class=\"icon icon-logo-instagram\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(Model.SocialFacebook))
            {
                builder.OpenElement(183, "li");
                builder.AddAttribute(184, "class", "single-icon");
                builder.OpenElement(185, "a");
                builder.AddAttribute(186, "href", "https://www.facebook.com/" + Model.SocialFacebook);
                builder.AddAttribute(187, "target", "_blank");
                builder.AddMarkupContent(188, "<i class=\"icon icon-logo-facebook\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(Model.SocialMedium))
            {
                builder.OpenElement(189, "li");
                builder.AddAttribute(190, "class", "single-icon");
                builder.OpenElement(191, "a");
                builder.AddAttribute(192, "href", "https://www.medium.com/" + Model.SocialMedium);
                builder.AddAttribute(193, "target", "_blank");
                builder.AddMarkupContent(194, "<i class=\"icon icon-logo-medium\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(Model.SocialTelegram))
            {
                builder.OpenElement(195, "li");
                builder.AddAttribute(196, "class", "single-icon");
                builder.OpenElement(197, "a");
                // The Telegram and Discord links have no target attribute, unlike the others, so
                // they open in the same tab.
                builder.AddAttribute(198, "href", "https://t.me/" + Model.SocialTelegram);
                builder.AddMarkupContent(199, "<i class=\"icon icon-telegram\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(Model.SocialDiscord))
            {
                builder.OpenElement(200, "li");
                builder.AddAttribute(201, "class", "single-icon");
                builder.OpenElement(202, "a");
                builder.AddAttribute(203, "href", "https://discord.com/invite/" + Model.SocialDiscord);
                builder.AddMarkupContent(204, "<i class=\"icon icon-discord\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            // The website is the only link used as given rather than built from a handle, and it
            // must pass IsWebUrl to be rendered.
            if (!string.IsNullOrWhiteSpace(Model.Website) && IsWebUrl(Model.Website))
            {
                builder.OpenElement(205, "li");
                builder.AddAttribute(206, "class", "single-icon");
                builder.OpenElement(207, "a");
                builder.AddAttribute(208, "href", Model.Website);
                builder.AddAttribute(209, "target", "_blank");
                builder.AddMarkupContent(210, "<i class=\"icon icon-web\"></i>");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // This run of ten closes ends the ul, bottom-content-item, right--bottom-content,
            // content-right, node-details-wrapper, column, row, container and node-details. The
            // tenth close ends the section.
            builder.CloseElement();
            builder.AddMarkupContent(211, "\n        \n        ");

            // An unclassed wrapper holds both the tab headers and the tab content. It is closed
            // just before the page frame ends.
            builder.OpenElement(212, "div");
            builder.OpenElement(213, "div");
            builder.AddAttribute(214, "id", "usertabs");
            builder.AddAttribute(215, "class", "tabs");
            builder.OpenElement(216, "div");
            builder.AddAttribute(217, "class", "container-fluid");
            builder.OpenElement(218, "div");
            builder.AddAttribute(219, "class", "row");
            builder.OpenElement(220, "div");
            builder.AddAttribute(221, "class", "col-12");
            builder.OpenElement(222, "div");
            builder.AddAttribute(223, "class", "tabs-header list-group");
            builder.AddAttribute(224, "role", "tablist");

            builder.OpenElement(225, "a");
            // An inactive header gets the class text with a trailing space and no "active". The
            // same pattern marks the other three headers.
            builder.AddAttribute(226, "class", "single-list-item " + (SelectedTab == UserTabs.Created ? "active" : string.Empty));
            builder.AddAttribute(227, "role", "tab");
            builder.AddAttribute(228, "aria-controls", "list-created");
            // The lambda passes the fixed tab value. EventCallback re-renders the page around the
            // async load.
            builder.AddAttribute(229, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadCreated(UserTabs.Created)));
            builder.AddMarkupContent(230, "<i class=\"icon icon-fresh-minting\"></i>Created\n                            ");
            builder.CloseElement();
            builder.AddMarkupContent(231, "\n\n                            ");

            builder.OpenElement(232, "a");
            builder.AddAttribute(233, "class", "single-list-item " + (SelectedTab == UserTabs.ForSale ? "active" : string.Empty));
            builder.AddAttribute(234, "role", "tab");
            builder.AddAttribute(235, "aria-controls", "list-sale");
            builder.AddAttribute(236, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadForSale(UserTabs.ForSale)));
            builder.AddMarkupContent(237, "<i class=\"icon icon-tag-2\"></i>For Sale\n                            ");
            builder.CloseElement();
            builder.AddMarkupContent(238, "\n\n                            ");

            builder.OpenElement(239, "a");
            builder.AddAttribute(240, "class", "single-list-item " + (SelectedTab == UserTabs.Collected ? "active" : string.Empty));
            builder.AddAttribute(241, "role", "tab");
            builder.AddAttribute(242, "aria-controls", "list-collected");
            builder.AddAttribute(243, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadCollected(UserTabs.Collected)));
            builder.AddMarkupContent(244, "<i class=\"icon icon-folder-check\"></i>Collected\n                            ");
            builder.CloseElement();
            builder.AddMarkupContent(245, "\n\n                            ");

            builder.OpenElement(246, "a");
            builder.AddAttribute(247, "class", "single-list-item " + (SelectedTab == UserTabs.Favorited ? "active" : string.Empty));
            builder.AddAttribute(248, "role", "tab");
            builder.AddAttribute(249, "aria-controls", "list-favorited");
            builder.AddAttribute(250, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadFavorites(UserTabs.Favorited)));
            builder.AddMarkupContent(251, "<i class=\"icon icon-favorite-2\"></i>Favorited\n                            ");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(252, "\n        ");

            builder.OpenElement(253, "div");
            builder.AddAttribute(254, "class", "tab-content");

            builder.OpenElement(255, "div");
            // Every pane is always rendered, and only the selected one gets "show active".
            // Switching tabs therefore keeps each list component and its captured reference alive.
            builder.AddAttribute(256, "class", "sidebar-container tab-pane fade " + (SelectedTab == UserTabs.Created ? "show active" : string.Empty));
            builder.AddAttribute(257, "id", "list-created");
            // The Created pane swaps its child component on IsShowingCreatedCollections. Only the
            // item list branch captures a reference.
            if (IsShowingCreatedCollections)
            {
                builder.OpenComponent<PrivezoCollections>(258);
                builder.AddAttribute(259, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.UserCreated);
                builder.AddAttribute(260, "UserName", Model.UserName);
                builder.AddAttribute(261, "SetUserCreatedNfts", EventCallback.Factory.Create(this, SetCreatedToNfts));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<PrivezoNftItems>(262);
                builder.AddAttribute(263, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.UserCreated);
                builder.AddAttribute(264, "UserName", Model.UserName);
                builder.AddAttribute(265, "SetUserCreatedCollections", EventCallback.Factory.Create(this, SetCreatedToCollections));
                // The captured instance replaces the field on each render where this branch runs.
                // A Created refresh uses whatever instance was captured last.
                builder.AddComponentReferenceCapture(266, component => NftItemsCreated = (PrivezoNftItems)component);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(267, "\n        \n\n        \n        ");

            builder.OpenElement(268, "div");
            builder.AddAttribute(269, "class", "sidebar-container tab-pane fade " + (SelectedTab == UserTabs.ForSale ? "show active" : string.Empty));
            builder.AddAttribute(270, "id", "list-sale");
            builder.OpenComponent<PrivezoNftItems>(271);
            // The three panes after Created pass IsDelayLoadData. These are the lists that
            // OnAfterRenderAsync or a header click refreshes through their references.
            builder.AddAttribute(272, "IsDelayLoadData", true);
            builder.AddAttribute(273, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.UserForSale);
            builder.AddAttribute(274, "UserName", Model.UserName);
            builder.AddComponentReferenceCapture(275, component => NftItemsForSale = (PrivezoNftItems)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(276, "\n        \n\n        \n        ");

            builder.OpenElement(277, "div");
            builder.AddAttribute(278, "class", "sidebar-container tab-pane fade " + (SelectedTab == UserTabs.Collected ? "show active" : string.Empty));
            builder.AddAttribute(279, "id", "list-collected");
            builder.OpenComponent<PrivezoNftItems>(280);
            builder.AddAttribute(281, "IsDelayLoadData", true);
            builder.AddAttribute(282, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.UserCollected);
            builder.AddAttribute(283, "UserName", Model.UserName);
            builder.AddComponentReferenceCapture(284, component => NftItemsCollected = (PrivezoNftItems)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(285, "\n        \n\n        \n        ");

            builder.OpenElement(286, "div");
            builder.AddAttribute(287, "class", "sidebar-container tab-pane fade " + (SelectedTab == UserTabs.Favorited ? "show active" : string.Empty));
            builder.AddAttribute(288, "id", "list-favorited");
            builder.OpenComponent<PrivezoNftItems>(289);
            builder.AddAttribute(290, "IsDelayLoadData", true);
            builder.AddAttribute(291, "ItemsType", (PrivezoNftItemsType?)PrivezoNftItemsType.UserFavorited);
            builder.AddAttribute(292, "UserName", Model.UserName);
            builder.AddComponentReferenceCapture(293, component => NftItemsFavorites = (PrivezoNftItems)component);
            builder.CloseComponent();
            builder.CloseElement();

            // These two closes end the tab-content div and the unclassed tab wrapper. The final
            // two closes below end main and page, which stay open in every state.
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
