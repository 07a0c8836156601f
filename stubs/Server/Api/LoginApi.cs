// Stand-in for the marketplace's sign-in API: a wallet address in, a cookie out.
using System.Security.Claims;
using LanvaTix.Customer.Web.Shared.Models.Api.Authentication;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;

namespace StubServer.Api
{
    public static class LoginApi
    {
        public static void MapLoginApi(this WebApplication app)
        {
            app.MapPost("api/login", async (LoginModel model, HttpContext context, Store store) =>
            {
                if (string.IsNullOrWhiteSpace(model.WalletAddress))
                {
                    return new LoginResult { Successful = false, Error = "No wallet address" };
                }

                string userName;
                lock (store.Gate)
                {
                    var user = store.UserByAddress(model.WalletAddress);
                    if (user == null)
                    {
                        // Unknown address: linked to the signed-in user, or a new user of its own.
                        user = store.User(context.Caller());
                        if (user == null)
                        {
                            user = new UserRec
                            {
                                UserName = NewUserName(store, model.WalletAddress),
                                Avatar = Store.FileUrl("default-avatar.svg"),
                                Cover = Store.FileUrl("default-cover.svg"),
                                JoinDate = DateTime.UtcNow
                            };
                            user.DisplayName = user.UserName;
                            store.Users.Add(user);
                        }
                        user.Wallets.Add(new WalletRec { Chain = model.Chain, Address = model.WalletAddress, Wallet = model.Wallet });
                    }
                    userName = user.UserName;
                }

                await SignIn(context, userName);
                return new LoginResult { Successful = true };
            });

            app.MapGet("api/login/user", (HttpContext context, Store store) =>
            {
                var user = store.User(context.Caller());
                return user == null
                    ? new UserInfoModel { IsAuthenticated = false }
                    : new UserInfoModel { IsAuthenticated = true, UserName = user.UserName, Avatar = user.Avatar };
            });

            app.MapPost("api/login/logout", async (HttpContext context) =>
            {
                await context.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
                return new LoginResult { Successful = true };
            });
        }

        public static Task SignIn(HttpContext context, string userName)
        {
            var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, userName) }, CookieAuthenticationDefaults.AuthenticationScheme);
            return context.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme, new ClaimsPrincipal(identity));
        }

        // "user-" and the address' first eight letters (no "0x"), numbered if taken (letters, digits, hyphens, at most 18).
        private static string NewUserName(Store store, string address)
        {
            var letters = new string((address.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? address.Substring(2) : address)
                .Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
            var name = "user-" + letters.Substring(0, Math.Min(8, letters.Length));
            var candidate = name;
            for (var i = 2; store.User(candidate) != null; i++)
            {
                candidate = name + "-" + i;
            }
            return candidate;
        }
    }
}
