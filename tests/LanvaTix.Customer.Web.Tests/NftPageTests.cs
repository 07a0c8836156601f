/*
 * Tests the NFT detail page with bUnit: viewing, favoriting, buying, offering and burning seeded
 * NFTs by the ids held in the constants. Open renders the App at a detail URL and Go navigates the
 * same rendered app. Both wait in Loaded until a new interop.initReadMore call and the expected
 * title appear, so assertions never run against a half-loaded page. Wallet steps use JSInterop
 * setups for MetaMask, Rabet and Freighter, and the tests inspect the recorded calls to see what
 * was sent for signing. Detail and raw API calls check the server's counts after each action.
 */
using System.Net.Http.Json;
using Bunit;
using LanvaTix.Customer.Web.Client;
using LanvaTix.Customer.Web.Client.Razor;
using LanvaTix.Customer.Web.Client.Razor.Blockchains.Ethereum.Metamask;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
using Microsoft.Extensions.DependencyInjection;

namespace LanvaTix.Customer.Web.Tests
{
    /// <summary>
    /// The NFT page: view, favorite, buy, make an offer, burn.
    /// </summary>
    public class NftPageTests : PageTest
    {
        // seed: alice holds 6 of 10 (3 listed), Ethereum
        private const string Sunrise = "a0000000-0000-0000-0000-000000000001";
        // alice holds 5 (2 listed), Stellar
        private const string Chimes = "a0000000-0000-0000-0000-000000000002";
        // bob's, listed 1 at 12 with offers, favorited by alice, Polygon
        private const string Ocean = "a0000000-0000-0000-0000-000000000003";
        // bob 2 and alice 2, bob lists 2, Stellar
        private const string Bundle = "a0000000-0000-0000-0000-000000000005";
        // bob's single copy, Stellar
        private const string BobStar = "a0000000-0000-0000-0000-000000000008";


        private IRenderedComponent<App> Open(string url, string name)
        {
            // A URL starting with '/' is used as is; anything else is taken as an NFT id and
            // appended to the detail path.
            var app = RenderApp(url.StartsWith('/') ? url : "/detail/nft/" + url);
            Loaded(app, name, 0);
            return app;
        }

        private void Go(IRenderedComponent<App> app, string url, string name)
        {
            // The read-more call count is taken before navigating, so Loaded waits for a call made
            // by the new page. The previous page's calls would already pass a check against zero.
            var shown = JSInterop.Invocations["interop.initReadMore"].Count;
            Nav.NavigateTo(url);
            Loaded(app, name, shown);
        }

        // The page loads twice (OnInitialized and OnParametersSet); read-more starts once the last load is shown.
        private void Loaded(IRenderedComponent<App> app, string name, int shown)
        {
            // A count greater than shown means a new initReadMore call arrived after the last
            // load. The title check then confirms it is the expected NFT.
            app.WaitForAssertion(() => Assert.True(JSInterop.Invocations["interop.initReadMore"].Count > shown), Wait);
            app.WaitForAssertion(() => Assert.Contains(name, app.Find("h1.item-title").TextContent), Wait);
        }

        private Task<NftItemDetailModel?> Detail(string guid) => Http.GetFromJsonAsync<NftItemDetailModel>("api/nftitems/detail?id=" + guid);

        /// <summary>
        /// Opens the Burn NFT menu item, enters the count and confirms. Each step runs in Act so
        /// the render from one step is there before the next looks for elements.
        /// </summary>
        private void Burn(IRenderedComponent<App> app, string count)
        {
            Act(app, () => app.FindAll("button.dropdown-item").Single(b => b.TextContent.Contains("Burn NFT")).Click());
            Act(app, () => app.Find(".modal--burn-nft input").Change(count));
            Act(app, () => app.FindAll("button").Single(b => b.TextContent.Contains("Burn My NFT")).Click());
        }

        [Fact]
        public async Task OwnerSeesTheNftWithItsTabsActivityUnlockableContentAndMetadata()
        {
            await SignIn(AliceEthereum);
            var app = Open(Sunrise, "Sunrise Over Nodes");

            // The seed gives Sunrise 10 copies, 6 of them held by AliceEthereum, which later burn
            // tests count down from.
            Assert.Contains("10 Available", app.Markup);
            Assert.Contains("You own 6 items", app.Markup);
            var tabs = app.FindAll("button.nav-link").Select(b => b.TextContent).ToList();
            Assert.Equal(new[] { "Properties", "Tags", "Listings", "Details", "Owners" }, tabs);
            // The activity table loads after the title, so it is waited for before checking its
            // Minted entry.
            app.WaitForAssertion(() => Assert.Contains("privezo-table--activity", app.Markup), Wait);
            Assert.Contains("Minted", app.Find(".privezo-table--activity").TextContent);

            Act(app, () => app.FindAll("button").Single(b => b.TextContent.Contains("View Unlockable Content")).Click());
            // Only an owner gets the unlockable-content button, whose modal shows the secret text.
            Assert.Contains("Secret key: SUNRISE-001", app.Find(".modal--success-message").TextContent);

            Act(app, () => app.FindAll("button.nav-link").Single(b => b.TextContent == "Details").Click());
            // The Details tab shows a shortened form of the contract address.
            Assert.Contains("0xE7A0...000001", app.Markup);
            // The metadata JSON is HTML-encoded in the markup, so it is decoded before matching
            // the name field.
            Assert.Contains("\"name\": \"Sunrise Over Nodes\"", System.Net.WebUtility.HtmlDecode(app.Find("div.metadata").TextContent));
        }

        [Fact]
        public async Task ByChainContractAndTokenItOpensTheTokenAndAnUnknownNftGoesToExplore()
        {
            await SignIn(BobEthereum);
            // This route gives chain, contract and token number. BobEthereum is not shown the
            // unlockable-content button on this token.
            var app = Open("/detail/nft/Ethereum/0xE7A0000000000000000000000000000000000001/2", "Pixel Fox");
            Assert.DoesNotContain("View Unlockable Content", app.Markup);

            // Without a token number, the contract address alone opens Sunrise Over Nodes.
            Go(app, "/detail/nft/Ethereum/0xE7A0000000000000000000000000000000000001", "Sunrise Over Nodes");

            Nav.NavigateTo("/detail/nft/nothing-here");
            // An unknown id sends the page to /explore with a "NFT not found" message.
            app.WaitForAssertion(() => Assert.EndsWith("/explore", Nav.Uri), Wait);
            Assert.Contains("NFT not found", app.Markup);
        }

        [Fact]
        public async Task FavoriteTogglesTheHeartAndCountAndAnonymousGoesToSignIn()
        {
            var app = Open(Ocean, "Ocean Loop");
            Act(app, () => app.Find("button.item-favorite").Click());
            // An anonymous favorite click goes to login with the detail path as returnurl, slashes
            // encoded as %2F and no leading slash.
            app.WaitForAssertion(() => Assert.EndsWith("/login?returnurl=detail%2Fnft%2F" + Ocean, Nav.Uri), Wait);

            await SignIn(AliceEthereum);
            // The sign-in happened over HTTP, so the authentication provider is told to refresh
            // before the page is reloaded as the signed-in user.
            Services.GetRequiredService<ApiAuthenticationStateProvider>().NotifyAuthenticationStateChanged();
            Go(app, "/detail/nft/" + Ocean, "Ocean Loop");
            Assert.Contains("item-favorite--checked", app.Find("button.item-favorite").ClassName);
            // Ocean Loop is seeded as favorited by AliceEthereum, so the heart starts checked with
            // a count of 1.
            Assert.Equal("1", app.Find("button.item-favorite").TextContent.Trim());

            Act(app, () => app.Find("button.item-favorite").Click());
            app.WaitForAssertion(() => Assert.DoesNotContain("item-favorite--checked", app.Find("button.item-favorite").ClassName), Wait);
            Assert.Equal("0", app.Find("button.item-favorite").TextContent.Trim());
            // After the toggle the server also reports the item as not favorited.
            Assert.False((await Detail(Ocean))!.IsFavorited);
        }

        [Fact]
        public async Task BuyNowAndAListingsBuyMakeTheBuyerAnOwner()
        {
            await SignIn(AliceEthereum);
            var app = Open(Ocean, "Ocean Loop");
            Act(app, () => app.FindAll("button").Single(b => b.TextContent.Contains("Buy Now")).Click());
            app.WaitForAssertion(() => Assert.Contains("Complete Purchase", app.Find(".modal--checkout").TextContent), Wait);
            // Waiting for the checkout total means the price has loaded before Complete Purchase
            // is clicked.
            app.WaitForElement(".modal--checkout .checkout-total", Wait);
            Act(app, () => app.FindAll(".modal--checkout button").Single(b => b.TextContent.Contains("Complete Purchase")).Click());
            // Buying Ocean Loop's single listed copy makes the buyer own 1 item.
            app.WaitForAssertion(() => Assert.Contains("You own 1 item", app.Markup), Wait);

            Go(app, "/detail/nft/" + Bundle, "Source Bundle");
            // AliceEthereum already holds 2 copies of Source Bundle. Buying one from the Listings
            // tab raises the count to 3.
            Assert.Contains("You own 2 items", app.Markup);
            Act(app, () => app.FindAll("button.nav-link").Single(b => b.TextContent == "Listings").Click());
            Act(app, () => app.FindAll(".privezo-table button").Single(b => b.TextContent.Contains("Buy")).Click());
            app.WaitForAssertion(() => Assert.Contains("Complete Purchase", app.Find(".modal--checkout").TextContent), Wait);
            app.WaitForElement(".modal--checkout .checkout-total", Wait);
            Act(app, () => app.FindAll(".modal--checkout button").Single(b => b.TextContent.Contains("Complete Purchase")).Click());
            app.WaitForAssertion(() => Assert.Contains("You own 3 items", app.Markup), Wait);
        }

        [Fact]
        public async Task AnOfferUnderTheReserveIsRefusedAndOneAboveShowsInTheActivity()
        {
            // A Stellar user signed in with xBull, not the owner, gets Make an Offer instead of
            // the owner's actions.
            await SignIn(XBullStellar, Blockchain.Stellar, WalletLogin.XBull);
            var app = Open(Sunrise, "Sunrise Over Nodes");
            Assert.Contains("Make an Offer", app.Find("button[data-bs-target='#makeOfferModal']").TextContent);

            // 0.001 falls under the reserve and is refused. 0.75 is accepted and shows up in the
            // activity table.
            Act(app, () => app.Find("#makeOfferModal input").Change("0.001"));
            Act(app, () => app.Find("#makeOfferModal .modal-footer button").Click());
            app.WaitForAssertion(() => Assert.Contains("Your offer could not be made", app.Markup), Wait);
            Act(app, () => app.Find("#makeOfferModal input").Change("0.75"));
            Act(app, () => app.Find("#makeOfferModal .modal-footer button").Click());
            app.WaitForAssertion(() => Assert.Contains("0.75", app.Find(".privezo-table--activity").TextContent), Wait);
            Assert.Contains("Your offer has been made", app.Markup);
        }

        [Fact]
        public async Task AnEthereumNftIsBurnedThroughMetaMask()
        {
            await SignIn(AliceEthereum);
            StoredWallet("EthActiveWallet", WalletLogin.MetaMask);
            // With MetaMask stored as the active wallet, connecting returns AliceEthereum's
            // address, the chain switch with argument "0x1" succeeds, and any submit returns a
            // transaction result.
            JSInterop.Setup<string>("interop.metaMaskConnect").SetResult(AliceEthereum);
            JSInterop.Setup<bool>("interop.metaMaskSwitchToChain", "0x1").SetResult(true);
            var submit = JSInterop.Setup<MetamaskRpcResponseMessage>("interop.metaMaskSubmit", _ => true);
            submit.SetResult(new MetamaskRpcResponseMessage { Result = "0xfeed" });
            var app = Open(Sunrise, "Sunrise Over Nodes");

            Burn(app, "2");
            app.WaitForAssertion(() => Assert.Contains("Your tokens have been burned", app.Markup), Wait);
            // Burning 2 of the 10 Sunrise copies leaves 10 − 2 = 8 available.
            app.WaitForAssertion(() => Assert.Contains("8 Available", app.Markup), Wait);
            // The captured request must be an eth_sendTransaction sent to the NFT's contract
            // address.
            var request = (MetamaskRpcRequestMessage)submit.Invocations.Single().Arguments[0]!;
            Assert.Equal("eth_sendTransaction", request.Method);
            Assert.Equal("0xE7A0000000000000000000000000000000000001", ((EthereumDataInputParam)request.Params[0]).To);
        }

        [Fact]
        public async Task AStellarNftIsBurnedThroughTheWalletPickedInTheChooser()
        {
            await SignIn(AliceEthereum);
            // No wallet is stored, so burning brings up the wallet chooser. The Rabet setups
            // answer once Rabet is picked there.
            JSInterop.Setup<bool>("interop.rabetIsUnlocked").SetResult(true);
            JSInterop.Setup<string>("interop.rabetConnect").SetResult(AliceStellar);
            var sign = JSInterop.Setup<string>("interop.rabetSignAndSubmit", _ => true);
            sign.SetResult("hash");
            var app = Open(Chimes, "Night Chimes");

            Burn(app, "3");
            app.WaitForElement("button.wallet-rabet").Click();
            // Burning 3 of the 5 held Chimes copies, exactly the 5 − 2 unlisted ones, leaves 2
            // available.
            app.WaitForAssertion(() => Assert.Contains("2 Available", app.Markup), Wait);
            // The payload handed to Rabet for signing must start with this fixed prefix.
            Assert.StartsWith("c3RlbGxhci10eDtvcD1idXJu", (string)sign.Invocations.Single().Arguments[0]!);
        }

        [Fact]
        public async Task TheActiveStellarWalletBurnsTheLastCopyAndThePageGoesToExplore()
        {
            await SignIn("GBOBAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA", Blockchain.Stellar, WalletLogin.Freighter);
            // Freighter is stored as the active Stellar wallet, so the burn uses it directly with
            // no chooser, and Rabet is never connected.
            StoredWallet("StellActiveWallet", WalletLogin.Freighter);
            JSInterop.Setup<string>("interop.freighterConnect").SetResult("GBOB");
            JSInterop.Setup<string>("interop.freighterSignAndSubmit", _ => true).SetResult("hash");
            var app = Open(BobStar, "Bob Star");

            Burn(app, "1");
            // Burning the only copy removes the NFT, so the page leaves for /explore and the API
            // answers 404 for its id.
            app.WaitForAssertion(() => Assert.EndsWith("/explore", Nav.Uri), Wait);
            Assert.Empty(JSInterop.Invocations["interop.rabetConnect"]);
            Assert.Equal(System.Net.HttpStatusCode.NotFound, (await Http.GetAsync("api/nftitems/detail?id=" + BobStar)).StatusCode);
        }

        [Fact]
        public async Task ACountOfZeroOrAboveTheUnlistedCopiesIsRefused()
        {
            await SignIn(AliceEthereum);
            var app = Open(Sunrise, "Sunrise Over Nodes");

            // A count of zero is refused with a prompt to pick a quantity.
            Burn(app, "0");
            app.WaitForAssertion(() => Assert.Contains("Select a quantity to burn", app.Markup), Wait);
            Act(app, () => app.Find(".modal--burn-nft input").Change("4"));
            Act(app, () => app.FindAll("button").Single(b => b.TextContent.Contains("Burn My NFT")).Click());
            // Sunrise has 6 held with 3 listed, so at most 6 − 3 = 3 can be burned, and 4 is
            // refused. The held count stays 6.
            app.WaitForAssertion(() => Assert.Contains("You can burn a maximum of 3 tokens", app.Markup), Wait);
            Assert.Equal(6, (await Detail(Sunrise))!.NumberOwned);
        }

        [Fact]
        public async Task ARejectionInMetaMaskOrNoMetaMaskBurnsNothing()
        {
            await SignIn(AliceEthereum);
            var app = Open(Sunrise, "Sunrise Over Nodes");
            // No wallet is stored and no MetaMask setups exist yet, so the burn fails with an
            // error before any submit call.
            Burn(app, "1");
            app.WaitForAssertion(() => Assert.Contains("An error occured during burning", app.Markup), Wait);
            Assert.Empty(JSInterop.Invocations["interop.metaMaskSubmit"]);
            Assert.Equal(6, (await Detail(Sunrise))!.NumberOwned);

            StoredWallet("EthActiveWallet", WalletLogin.MetaMask);
            JSInterop.Setup<string>("interop.metaMaskConnect").SetResult(AliceEthereum);
            JSInterop.Setup<bool>("interop.metaMaskSwitchToChain", "0x1").SetResult(true);
            // An error result with code 4001 from submit makes the page report a rejected
            // transaction, and nothing is burned.
            JSInterop.Setup<MetamaskRpcResponseMessage>("interop.metaMaskSubmit", _ => true)
                .SetResult(new MetamaskRpcResponseMessage { Error = new MetamaskRpcError { Code = 4001 } });

            Burn(app, "1");
            app.WaitForAssertion(() => Assert.Contains("You rejected the transaction", app.Markup), Wait);
            Assert.Equal(6, (await Detail(Sunrise))!.NumberOwned);
        }
    }
}
