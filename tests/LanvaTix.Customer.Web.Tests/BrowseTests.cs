using System.Net.Http.Json;
using Bunit;
using LanvaTix.Customer.Web.Client;
using LanvaTix.Customer.Web.Client.Pages.Explore;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api.Authentication;

namespace LanvaTix.Customer.Web.Tests
{
    /// <summary>
    /// Explore NFTs, collections and users, a user's page, a collection's page, and My NFTs.
    /// </summary>
    public class BrowseTests : PageTest
    {
        private static string[] Texts(IRenderedComponent<App> app, string selector) =>
            app.FindAll(selector).Select(e => e.TextContent.Trim()).ToArray();

        /// <summary>A new user, made the way a first sign-in with an unknown wallet makes one.</summary>
        private async Task NewUser(int n)
        {
            using var client = Server.CreateClient();
            var address = "0x" + n.ToString("x40");
            await client.PostAsJsonAsync("api/login", new LoginModel { Chain = Blockchain.Ethereum, Wallet = WalletLogin.MetaMask, WalletAddress = address });
        }

        [Fact]
        public void ExploreListsMarketplaceNftsAndNarrowsThemByCategory()
        {
            var app = RenderApp("/");
            app.WaitForAssertion(() => Assert.Contains("9 results", app.Markup), Wait);
            Assert.Contains("Sunrise Over Nodes", app.Markup);
            Assert.Contains("href=\"/detail/nft/a0000000-0000-0000-0000-000000000003\"", app.Markup);

            Nav.NavigateTo("/explore/type/audio");
            app.WaitForAssertion(() => Assert.Equal(new[] { "Night Chimes" }, Texts(app, ".tile-title")), Wait);
        }

        [Fact]
        public void ExploreCollectionsListsEveryCollection()
        {
            var app = RenderApp("/explore/collections");
            app.WaitForAssertion(() => Assert.Contains("6 results", app.Markup), Wait);
            Assert.Contains("Carol Garden", Texts(app, ".tile-title"));
            Assert.Contains("href=\"/detail/collection/bob-multi\"", app.Markup);
        }

        [Fact]
        public async Task ExploreUsersSortsFiltersSearchesResetsAndRefreshes()
        {
            var app = RenderApp("/explore/users");
            app.WaitForAssertion(() => Assert.Equal(new[] { "@carol", "@bob", "@alice" }, Texts(app, ".tile-username")), Wait);

            Act(app, () => app.Find("select.privezo-dropdown-list").Change("Views desc"));
            app.WaitForAssertion(() => Assert.Equal(new[] { "@alice", "@bob", "@carol" }, Texts(app, ".tile-username")), Wait);

            Act(app, () => app.FindAll("input[name=curation]")[1].Change(true));
            app.WaitForAssertion(() => Assert.Equal(new[] { "@carol" }, Texts(app, ".tile-username")), Wait);
            Act(app, () => app.FindAll("input[name=curation]")[0].Change(true));
            app.WaitForAssertion(() => Assert.Equal(3, Texts(app, ".tile-username").Length), Wait);

            Act(app, () => app.Find("input[type=search]").Change("BO"));
            Act(app, () => app.FindAll("button").Single(b => b.TextContent == "Apply").Click());
            app.WaitForAssertion(() => Assert.Equal(new[] { "@bob" }, Texts(app, ".tile-username")), Wait);

            Act(app, () => app.Find("input[type=search]").Change("nobody"));
            Act(app, () => app.FindAll("button").Single(b => b.TextContent == "Apply").Click());
            app.WaitForAssertion(() => Assert.Contains("No Users Found", app.Markup), Wait);
            Act(app, () => app.FindAll("button").Single(b => b.TextContent.Contains("Back to All Users")).Click());
            app.WaitForAssertion(() => Assert.Equal(new[] { "@alice", "@bob", "@carol" }, Texts(app, ".tile-username")), Wait);

            await NewUser(1);
            Act(app, () => app.Find("button.btn-refresh").Click());
            app.WaitForAssertion(() => Assert.Contains("4 results", app.Markup), Wait);

            Act(app, () => app.Find("button.toggler-button-desktop--filter").Click());
            JSInterop.VerifyInvoke("interop.toggleSidebarFilter");

            var featured = Render<Users>(ps => ps.Add(p => p.IsPrivezoExclusive, "featured"));
            featured.WaitForAssertion(() => Assert.Equal(new[] { "@carol" }, featured.FindAll(".tile-username").Select(e => e.TextContent)), Wait);
        }

        [Fact]
        public async Task LoadMoreAppendsTheNextPageOfUsersUntilAllAreShown()
        {
            for (var i = 1; i <= 48; i++)
            {
                await NewUser(i);
            }
            var app = RenderApp("/explore/users");
            app.WaitForAssertion(() => Assert.Equal(50, app.FindAll(".tile-username").Count), Wait);
            Assert.Contains("51 results", app.Markup);

            Act(app, () => app.FindAll("button").Single(b => b.TextContent.Contains("Load More")).Click());
            app.WaitForAssertion(() => Assert.Equal(51, app.FindAll(".tile-username").Count), Wait);
            Assert.Equal(51, Texts(app, ".tile-username").Distinct().Count());
            Assert.DoesNotContain("Load More", app.Markup);
        }

        [Fact]
        public void UserPageShowsTheProfileAndEachTabListsThatUsersNfts()
        {
            var app = RenderApp("/user/alice");
            // the page loads its user twice (initialized, parameters set); the created NFTs come after the second
            app.WaitForAssertion(() => Assert.Equal(new[] { "Sunrise Over Nodes", "Pixel Fox", "Night Chimes" }, Texts(app, "#list-created .tile-title")), Wait);
            Assert.Contains("Alice Arden", app.Find("h1").TextContent);
            Assert.Equal("@alice", app.Find("li.username").TextContent);
            Assert.Contains("Joined January 2024", app.Markup);
            Assert.Equal("0xA11C...000001", app.Find(".wallet-id-text").TextContent);

            Act(app, () => app.Find("button.wallet-id-copy").Click());
            Assert.Equal(AliceEthereum, JSInterop.VerifyInvoke("interop.copyClipboard").Arguments.Single());
            app.WaitForAssertion(() => Assert.Contains("Address copied", app.Markup), Wait);

            Act(app, () => app.FindAll("button.content-expand").Single().Click());
            Assert.Contains("Show Less", app.Find("button.content-expand").TextContent);
            Act(app, () => app.Find("button.content-expand").Click());
            Assert.Contains("Show More", app.Find("button.content-expand").TextContent);

            Act(app, () => app.Find("#list-created .created-switch button.btn--outline-dark").Click());
            app.WaitForAssertion(() => Assert.Equal(new[] { "Alice Empty Shelf", "Alice Stellar Sounds", "Alice Ethereum Art" }, Texts(app, "#list-created .tile-title")), Wait);
            Act(app, () => app.Find("#list-created .created-switch button.btn--outline-dark").Click());
            app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("#list-created .tile-title").Count), Wait);
            Assert.Contains("Pixel Fox", app.Find("#list-created").TextContent);

            Assert.Empty(app.FindAll("#list-sale .tile-title"));
            Act(app, () => app.Find("a[aria-controls=list-sale]").Click());
            app.WaitForAssertion(() => Assert.Equal(new[] { "Sunrise Over Nodes", "Night Chimes" }, Texts(app, "#list-sale .tile-title")), Wait);
            Assert.Contains("show active", app.Find("#list-sale").ClassName);

            Act(app, () => app.Find("a[aria-controls=list-collected]").Click());
            app.WaitForAssertion(() => Assert.Equal(new[] { "Sunrise Over Nodes", "Pixel Fox", "Night Chimes", "Source Bundle" }, Texts(app, "#list-collected .tile-title")), Wait);

            Act(app, () => app.Find("a[aria-controls=list-favorited]").Click());
            app.WaitForAssertion(() => Assert.Equal(new[] { "Ocean Loop" }, Texts(app, "#list-favorited .tile-title")), Wait);
        }

        [Fact]
        public void TheTabInTheAddressIsShownAndItsFragmentScrolledToOnce()
        {
            var app = RenderApp("/user/alice/collected/usertabs");
            app.WaitForAssertion(() => Assert.Equal(4, app.FindAll("#list-collected .tile-title").Count), Wait);
            Assert.Contains("show active", app.Find("#list-collected").ClassName);
            // the fragment is scrolled to once the tab's items have come in
            app.WaitForAssertion(() => Assert.Equal("usertabs", JSInterop.Invocations["interop.scrollToItem"].Single().Arguments[0]), Wait);

            Act(app, () => app.Find("a[aria-controls=list-sale]").Click());
            app.WaitForAssertion(() => Assert.Equal(2, app.FindAll("#list-sale .tile-title").Count), Wait);
            Act(app, () => app.Find("button.content-expand").Click());
            Assert.Single(JSInterop.Invocations["interop.scrollToItem"]);
        }

        [Fact]
        public void UnknownUserOrCollectionToastsAnErrorAndGoesBackToItsList()
        {
            var app = RenderApp("/user/nobody");
            app.WaitForAssertion(() => Assert.EndsWith("/explore/users", Nav.Uri), Wait);
            app.WaitForAssertion(() => Assert.Contains("User not found", app.Find(".toast.text-bg-danger").TextContent), Wait);

            Nav.NavigateTo("/detail/collection/nothing-here");
            app.WaitForAssertion(() => Assert.EndsWith("/explore/collections", Nav.Uri), Wait);
            app.WaitForAssertion(() => Assert.Contains("Collection not found", app.Markup), Wait);
        }

        [Fact]
        public async Task CollectionPageShowsItsItemsDescriptionActivityAndTogglesTheFavorite()
        {
            await SignIn(AliceEthereum);
            var app = RenderApp("/detail/collection/alice-eth-art");
            app.WaitForAssertion(() => Assert.Equal(new[] { "Sunrise Over Nodes", "Pixel Fox" }, Texts(app, "#list-item .tile-title")), Wait);
            Assert.Contains("Alice Ethereum Art", app.Find("h1.title").TextContent);
            Assert.Equal(new[] { "2", "3", "0.05", "0.05" }, Texts(app, ".collection-stats .stat-value"));
            Assert.Contains("Sunrises on Ethereum.", app.Find("#list-description").TextContent);
            Assert.Single(app.FindAll("a.dropdown-item[href='/edit/collection/alice-eth-art']"));

            app.WaitForAssertion(() => Assert.Equal(6, app.FindAll("#list-activity tbody tr").Count), Wait);
            Assert.Equal(new[] { "Offer", "Transfer", "Sale", "List", "Minted", "Minted" },
                Texts(app, "#list-activity .activity-value--event"));

            Assert.Equal("1", app.Find("button.item-favorite").TextContent);
            Act(app, () => app.Find("button.item-favorite").Click());
            app.WaitForAssertion(() => Assert.Equal("2", app.Find("button.item-favorite").TextContent), Wait);
            Assert.Contains("item-favorite--checked", app.Find("button.item-favorite").ClassName);
            Act(app, () => app.Find("button.item-favorite").Click());
            app.WaitForAssertion(() => Assert.Equal("1", app.Find("button.item-favorite").TextContent), Wait);
            Assert.DoesNotContain("item-favorite--checked", app.Find("button.item-favorite").ClassName);
        }

        [Fact]
        public void AVisitorsFavoriteSendsToSignInAndOnlyTheOwnerGetsTheEditLink()
        {
            var app = RenderApp("/detail/collection/bob-multi");
            app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("#list-item .tile-title").Count), Wait);
            Assert.Empty(app.FindAll("a[href^='/edit/collection']"));
            Assert.Equal(new[] { "3", "2" }, Texts(app, ".collection-stats .stat-value"));

            Act(app, () => app.Find("button.item-favorite").Click());
            app.WaitForAssertion(() => Assert.EndsWith("/login?returnurl=detail%2Fcollection%2Fbob-multi", Nav.Uri), Wait);
        }

        [Fact]
        public async Task MyNftsTabsShowTheSignedInUsersItems()
        {
            await SignIn(BobEthereum);
            var app = RenderApp("/dashboard/mynfts");
            app.WaitForAssertion(() => Assert.Equal(new[] { "Bob Multi Chain", "Bob Polygon Pictures" }, Texts(app, "#list-created .tile-title")), Wait);
            app.WaitForAssertion(() => Assert.Equal(new[] { "Ocean Loop", "Source Bundle" }, Texts(app, "#list-sale .tile-title")), Wait);
            app.WaitForAssertion(() => Assert.Equal(new[] { "Sunrise Over Nodes", "Ocean Loop", "Field Manual", "Source Bundle", "Bob Star" },
                Texts(app, "#list-collected .tile-title")), Wait);
        }
    }
}
