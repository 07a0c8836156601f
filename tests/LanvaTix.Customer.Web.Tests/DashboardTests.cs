/*
 * Tests the customer dashboard pages by signing in, rendering the whole App at a dashboard route,
 * and checking the markup once the loaded data shows up. Each test waits for data-dependent markup
 * with WaitForAssertion before acting on it. ReadProfile then reads the profile back over the same
 * Http client to confirm what the server stored, or didn't. JavaScript is not run: the recorded
 * JSInterop invocations, mainly interop.toggleModal, are how a test sees a modal open or close. A
 * second user is reached by signing in again on the same client, so the order of SignIn calls
 * inside a test decides whose data each page loads.
 */
using System.Net.Http.Json;
using Bunit;
using LanvaTix.Customer.Web.Client;
using LanvaTix.Customer.Web.Client.Pages.Dashboard;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Profile;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;

namespace LanvaTix.Customer.Web.Tests
{
    /// <summary>
    /// Dashboard home, own profile, edit profile, My Wallets.
    /// </summary>
    public class DashboardTests : PageTest
    {
        /// <summary>
        /// Wallet address of a user signed in on Polygon whose username is locked, as
        /// SaveRefusesATakenOrALockedUsername checks.
        /// </summary>
        private const string CarolPolygon = "0xCA40100000000000000000000000000000000003";

        /// <summary>
        /// True once any recorded call to interop.toggleModal had a first argument equal to show,
        /// not just the latest call. So after an open and a close, both ModalToggled(true) and
        /// ModalToggled(false) hold.
        /// </summary>
        private bool ModalToggled(bool show) =>
            JSInterop.Invocations["interop.toggleModal"].Any(i => (bool)i.Arguments[0]! == show);

        /// <summary>
        /// Opens the editor from the profile page's menu, once the profile has loaded.
        /// </summary>
        private async Task<IRenderedComponent<App>> OpenEditor()
        {
            var app = RenderApp("/dashboard/profile");
            // Waiting for the display name means the profile has loaded and the page's menu is
            // rendered, so the Edit Profile item can be found.
            app.WaitForAssertion(() => Assert.Equal("Alice Arden", app.Find("h1.display-name").TextContent), Wait);
            // Clicking Edit Profile should ask JavaScript to show the modal, which the next line
            // checks through the recorded toggleModal call.
            await app.FindAll(".dropdown-item").Single(b => b.TextContent.Contains("Edit Profile")).ClickAsync(new MouseEventArgs());
            Assert.True(ModalToggled(true));
            return app;
        }

        /// <summary>
        /// Reads the profile of whoever signed in last over the shared Http client, giving the
        /// server's stored state independent of the rendered page.
        /// </summary>
        private Task<UserProfileModel?> ReadProfile() => Http.GetFromJsonAsync<UserProfileModel>("api/profile");

        [Fact]
        public async Task DashboardWelcomesTheUserOpensTheTokenModalAndLinksToTheMainSite()
        {
            await SignIn(AliceEthereum);
            var app = RenderApp("/dashboard");

            // The welcome text is matched as raw markup, including the span around the username.
            app.WaitForAssertion(() => Assert.Contains("Welcome <span class=\"type--theme-primary\">alice!</span>", app.Markup), Wait);
            Assert.Equal("/api/files/alice-avatar.svg", app.Find(".avatar-wraper img.avatar").GetAttribute("src"));
            // The token link's href is waited for separately, since it only appears after the
            // avatar is already in place.
            app.WaitForAssertion(() => Assert.Equal("http://127.0.0.1:5080/main/token", app.Find(".button-group a.btn--outline-gray").GetAttribute("href")), Wait);
            Assert.Equal("http://127.0.0.1:5080/main/welcome-gift", app.FindAll("a").Single(a => a.TextContent == "Terms and Conditions").GetAttribute("href"));

            // The Buy PRIVEZO button opens the token modal only through a toggleModal(true) call,
            // which the next line checks.
            await app.FindAll("button").Single(b => b.TextContent.Contains("Buy PRIVEZO")).ClickAsync(new MouseEventArgs());
            Assert.True(ModalToggled(true));
        }

        [Fact]
        public async Task ProfileShowsTheUsersOwnDetails()
        {
            await SignIn(AliceEthereum);
            var app = RenderApp("/dashboard/profile");

            app.WaitForAssertion(() => Assert.Equal("Alice Arden", app.Find("h1.display-name").TextContent), Wait);
            // The username link points to the public user page built from the username, which the
            // setup test later checks for the new name.
            Assert.Equal("@alice", app.Find(".username a[href='/user/alice']").TextContent);
            // InnerHtml is used because the bio's line break is rendered as a br tag between the
            // two lines.
            Assert.Contains("Painter of sunrises and sounds.<br>Works on Ethereum and Stellar.", app.Find(".user-details--2 .description").InnerHtml);
            Assert.NotNull(app.Find("a[href='https://www.twitter.com/alice_arden']"));
            Assert.NotNull(app.Find("a[href='http://127.0.0.1/alice'] .icon-web"));
            Assert.Equal("/api/files/alice-cover.svg", app.Find("img.node-cover-img").GetAttribute("src"));
            Assert.Equal("/api/files/alice-avatar.svg", app.Find(".user-details--1 img.avatar").GetAttribute("src"));
        }

        [Fact]
        public async Task SetupOpensTheEditorAndSavingShowsTheNewValuesAfterReload()
        {
            await SignIn(AliceEthereum);
            // The page loads the profile, then opens the editor, which loads it again. The profile changes on the
            // server when the editor opens, so the editor must show the second load (and typing is not lost to it).
            var reloaded = (await ReadProfile())!;
            reloaded.DisplayName = "Alice Reloaded";
            // The matcher runs on every toggleModal call. For a show call it posts the changed
            // profile synchronously before returning, so the server already holds "Alice Reloaded"
            // when the editor loads the profile again. The setup only matches if that post
            // succeeded.
            JSInterop.SetupVoid("interop.toggleModal", i =>
                (bool)i.Arguments[0]! && Task.Run(() => Http.PostAsJsonAsync("api/profile", reloaded)).Result.IsSuccessStatusCode).SetVoidResult();
            // This route opens the editor by itself, with no menu click.
            var app = RenderApp("/dashboard/profile/setup");
            app.WaitForAssertion(() => Assert.Equal("Alice Reloaded", app.Find(".modal input[placeholder='Your display name']").GetAttribute("value")), Wait);

            await app.Find(".upload-profile-banner").ClickAsync(new MouseEventArgs());
            Assert.Single(JSInterop.Invocations["interop.clickUpload"]);
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            // The first InputFile is the cover and the second the profile picture. The cover
            // preview below shows these bytes, and the saved profile image returns them.
            app.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromBinary(png, "cover.png"));
            app.FindComponents<InputFile>()[1].UploadFiles(InputFileContent.CreateFromBinary(png, "me.jpg"));
            app.WaitForAssertion(() => Assert.Contains("url(data:image/png;base64," + Convert.ToBase64String(png) + ")", app.Find(".uploaded-image").GetAttribute("style")), Wait);
            // The data URL's type follows the file's .jpg extension even though the bytes are the
            // same as the cover's.
            Assert.Contains("url(data:image/jpg;base64,", app.Find(".upload-display-pic").GetAttribute("style"));

            Act(app, () => app.Find(".modal input[placeholder='Your display name']").Change("Alice New"));
            Act(app, () => app.Find(".modal textarea[placeholder='Tell the world about yourself']").Change("Fresh bio"));
            // Input drives the availability check, as the username test shows, and Change then
            // commits the value to the form. Waiting for the check mark makes sure the name counts
            // as free before submitting.
            Act(app, () => app.Find(".modal input[maxlength='18']").Input("alice-new"));
            Act(app, () => app.Find(".modal input[maxlength='18']").Change("alice-new"));
            app.WaitForElement(".input-loading .icon-check", Wait);
            Act(app, () => app.Find("button[type=submit]").Click());
            app.WaitForAssertion(() => Assert.Contains("Request completed succesfully", app.Markup), Wait);
            app.WaitForAssertion(() => Assert.True(ModalToggled(false)), Wait);
            // Reading back through the API shows what was stored, not just what the form showed.
            var saved = await ReadProfile();
            Assert.Equal("alice-new", saved!.Username);
            // The new cover is stored as a file under /api/files/. The profile picture's served
            // bytes must match the uploaded array exactly.
            Assert.StartsWith("/api/files/", saved.ImageUrlCover);
            Assert.Equal(png, await Http.GetByteArrayAsync(saved.ImageUrlProfile));

            // A fresh render of the profile page proves the saved values come from the server, not
            // from the editor's state.
            var page = RenderApp("/dashboard/profile");
            page.WaitForAssertion(() => Assert.Equal("Alice New", page.Find("h1.display-name").TextContent), Wait);
            Assert.Equal("@alice-new", page.Find(".username a[href='/user/alice-new']").TextContent);
            Assert.Contains("Fresh bio", page.Find(".user-details--2 .description").TextContent);
            Assert.Equal(saved.ImageUrlCover, page.Find("img.node-cover-img").GetAttribute("src"));
        }

        [Fact]
        public async Task UsernameCheckShowsTakenFreeAndOwnAndRefusesAnInvalidNameWithoutARequest()
        {
            await SignIn(AliceEthereum);
            var app = await OpenEditor();
            // Each Input call starts a new check. The icon in .input-loading shows the answer: a
            // cross for taken, a check for free or for the user's own name.
            void Type(string name) => app.Find(".modal input[maxlength='18']").Input(name);

            Type("bob");
            app.WaitForElement(".input-loading .icon-close", Wait);
            Type("brand-new-name");
            app.WaitForElement(".input-loading .icon-check", Wait);
            Type("bob");
            app.WaitForElement(".input-loading .icon-close", Wait);
            // The user's own current name counts as available and gets a check.
            Type("alice");
            app.WaitForElement(".input-loading .icon-check", Wait);

            // The server would answer "taken" (a cross); no mark at all means no request was made.
            Type("bob");
            // Waiting for the cross first leaves a mark on screen, so the empty result below can
            // only come from the invalid name clearing it without a request.
            app.WaitForElement(".input-loading .icon-close", Wait);
            Type("no spaces!");
            app.WaitForAssertion(() => Assert.Empty(app.FindAll(".input-loading i, .input-loading .spinner-border")), Wait);
        }

        [Fact]
        public async Task CancelAndAnEmptyRequiredFieldSaveNothing()
        {
            await SignIn(AliceEthereum);
            var app = await OpenEditor();
            var name = app.Find(".modal input[placeholder='Your display name']");
            name.Change("Not Saved");
            // Cancel must hide the modal via toggleModal(false) without posting the edited name.
            await app.FindAll("button").Single(b => b.TextContent.Trim() == "Cancel").ClickAsync(new MouseEventArgs());
            Assert.True(ModalToggled(false));

            // The modal markup stays rendered after Cancel because only JavaScript hides it, so
            // the same form can be submitted again with an empty display name.
            Act(app, () => app.Find(".modal input[placeholder='Your display name']").Change(""));
            await app.Find("button[type=submit]").ClickAsync(new MouseEventArgs());
            Assert.Contains("Display name is required", app.Find(".modal .validation-message").TextContent);
            Assert.DoesNotContain("Request completed", app.Markup);
            // Neither the cancelled edit nor the invalid submit reached the server.
            Assert.Equal("Alice Arden", (await ReadProfile())!.DisplayName);
        }

        [Fact]
        public async Task SaveRefusesATakenOrALockedUsername()
        {
            await SignIn(AliceEthereum);
            var alice = (await ReadProfile())!;
            // "Bob" differs only in case from the "bob" that the username check reports as taken,
            // yet the save is still refused.
            alice.Username = "Bob";
            var taken = await Http.PostAsJsonAsync("api/profile", alice);
            // The API answers with an ActionResultModel whose IsSuccess is false, not an error
            // status.
            Assert.False((await taken.Content.ReadFromJsonAsync<ActionResultModel>())!.IsSuccess);

            // Signing in again switches the shared client to CarolPolygon's account.
            await SignIn(CarolPolygon, Blockchain.Polygon);
            var carol = (await ReadProfile())!;
            Assert.True(carol.IsUsernameLocked);
            carol.Username = "carol-free";
            var locked = await Http.PostAsJsonAsync("api/profile", carol);
            Assert.False((await locked.Content.ReadFromJsonAsync<ActionResultModel>())!.IsSuccess);
            // The locked username stays as it was after the refused save.
            Assert.Equal("carol", (await ReadProfile())!.Username);
        }

        [Fact]
        public async Task WalletsShowTheStoredStellarWalletOnlyWhenStellarIsLinked()
        {
            // The stored Freighter wallet is set before sign-in, so the wallets page can report it
            // as Stellar's active wallet.
            StoredWallet("StellActiveWallet", WalletLogin.Freighter);
            await SignIn(AliceEthereum);
            var app = RenderApp("/dashboard/wallets");
            app.WaitForAssertion(() => Assert.Contains("Stellar Wallet", app.Markup), Wait);
            Assert.Equal("Freighter", app.Find(".dropdown-item-wallet-status .dropdown-text").TextContent);

            // Logging out before the second sign-in keeps AliceEthereum's session from carrying
            // over to CarolPolygon.
            await Http.PostAsync("api/login/logout", null);
            await SignIn(CarolPolygon, Blockchain.Polygon);
            var carol = RenderApp("/dashboard/wallets");
            var page = carol.WaitForComponent<Wallets>();
            // IsSignedInPolygon is checked in the same assertion because "Stellar Wallet" is also
            // absent before the page has loaded. Its absence only counts once the Polygon sign-in
            // is known.
            carol.WaitForAssertion(() =>
            {
                Assert.True(page.Instance.IsSignedInPolygon);
                Assert.DoesNotContain("Stellar Wallet", carol.Markup);
            }, Wait);
        }
    }
}
