using System.Net.Http.Json;
using Bunit;
using LanvaTix.Customer.Web.Client;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api.Authentication;
using Microsoft.AspNetCore.Components.Web;

namespace LanvaTix.Customer.Web.Tests
{
    /// <summary>
    /// Sign in, log out, the static dashboard pages.
    /// </summary>
    public class SignInTests : PageTest
    {
        [Fact]
        public async Task AnonymousVisitSignsInWithMetaMaskAndReturnsToThePage()
        {
            JSInterop.Setup<string>("interop.metaMaskConnect").SetResult(AliceEthereum);
            var app = RenderApp("/dashboard/activity");

            app.WaitForAssertion(() => Assert.EndsWith("/login?returnurl=dashboard%2Factivity", Nav.Uri), Wait);
            app.WaitForElement("button.btn").Click();

            app.WaitForAssertion(() => Assert.EndsWith("/dashboard/activity", Nav.Uri), Wait);
            app.WaitForAssertion(() => Assert.Contains("Active Offers", app.Markup), Wait);
            Assert.Contains("Sign out", app.Markup);
        }

        [Fact]
        public async Task SigningInWithAStellarWalletWhileSignedInLinksItToTheSameUser()
        {
            await SignIn(AliceEthereum);
            JSInterop.Setup<string>("interop.xBullConnect").SetResult(XBullStellar);
            var app = RenderApp("/login");
            app.WaitForAssertion(() => Assert.Contains("Sign out", app.Markup), Wait);

            Act(app, () => app.FindAll("button.tile").Single(b => b.TextContent.Contains("Stellar")).Click());
            Assert.Contains("will link the account to your Privezo Marketplace profile", app.Markup);
            Act(app, () => app.Find("button.btn--primary").Click());
            app.WaitForElement("button.wallet-xbull").Click();
            app.WaitForAssertion(() => Assert.EndsWith("/dashboard", Nav.Uri), Wait);

            await Http.PostAsync("api/login/logout", null);
            await SignIn(XBullStellar, Blockchain.Stellar, WalletLogin.XBull);
            var user = await Http.GetFromJsonAsync<UserInfoModel>("api/login/user");
            Assert.Equal("alice", user!.UserName);
        }

        [Fact]
        public async Task LogoutEndsTheSessionAndAuthorizedPagesTurnTheVisitorAway()
        {
            await SignIn(AliceEthereum);
            var app = RenderApp("/auth/logout");
            app.WaitForAssertion(() => Assert.EndsWith("/login", Nav.Uri), Wait);
            var user = await Http.GetFromJsonAsync<UserInfoModel>("api/login/user");
            Assert.False(user!.IsAuthenticated);

            Nav.NavigateTo("/dashboard/favorites");
            app.WaitForAssertion(() => Assert.EndsWith("/login?returnurl=dashboard%2Ffavorites", Nav.Uri), Wait);
        }

        [Fact]
        public async Task StaticDashboardPagesOpenWithTheirTitles()
        {
            await SignIn(AliceEthereum);
            var head = Render<HeadOutlet>();
            var app = RenderApp("/dashboard/activity");
            app.WaitForAssertion(() => Assert.Contains("My Activity", app.Markup), Wait);
            head.WaitForAssertion(() => Assert.Contains("Activity | Privezo NFT Marketplace", head.Markup));

            Nav.NavigateTo("/dashboard/collections");
            app.WaitForAssertion(() => Assert.Contains("My Collections", app.Markup), Wait);
            head.WaitForAssertion(() => Assert.Contains("Collections | Privezo NFT Marketplace", head.Markup));

            Nav.NavigateTo("/dashboard/favorites");
            app.WaitForAssertion(() => Assert.Contains("My Favorites", app.Markup), Wait);
            head.WaitForAssertion(() => Assert.Contains("Favorites | Privezo NFT Marketplace", head.Markup));
        }
    }
}
