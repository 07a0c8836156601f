// Stand-in for the marketplace's profile API: the signed-in user's own profile, read and saved in the store.
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Text.RegularExpressions;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Profile;

namespace StubServer.Api
{
    public static class ProfileApi
    {
        public static void MapProfileApi(this WebApplication app)
        {
            var api = app.MapGroup("api/profile").RequireAuthorization();

            api.MapGet("dashboard", (HttpContext context, Store store) =>
            {
                var user = store.User(context.Caller());
                return user == null ? Results.NotFound() : Results.Ok(new DashboardInfoModel { AvatarUrl = user.Avatar, Username = user.UserName });
            });

            api.MapGet("username", (HttpContext context, Store store) =>
            {
                var user = store.User(context.Caller());
                return new SingleResultModel { IsSuccess = user != null, Single = user?.UserName };
            });

            api.MapGet("iswallets", (HttpContext context, Store store) =>
            {
                var wallets = store.User(context.Caller())?.Wallets ?? new List<WalletRec>();
                return new ConnectedChainsModel
                {
                    IsEthereum = wallets.Any(w => w.Chain == Blockchain.Ethereum),
                    IsPolygon = wallets.Any(w => w.Chain == Blockchain.Polygon),
                    IsStellar = wallets.Any(w => w.Chain == Blockchain.Stellar)
                };
            });

            api.MapGet("", (HttpContext context, Store store) =>
            {
                var user = store.User(context.Caller());
                if (user == null)
                {
                    return Results.NotFound();
                }
                return Results.Ok(new UserProfileModel
                {
                    Username = user.UserName,
                    DisplayName = user.DisplayName,
                    Description = user.Description,
                    // shown inside the page's <p class="description">, so no paragraph of its own
                    DescriptionHtml = WebUtility.HtmlEncode(user.Description).Replace("\n", "<br>"),
                    ImageUrlCover = user.Cover,
                    ImageUrlProfile = user.Avatar,
                    IsUrlAvailable = true,
                    IsUsernameLocked = user.IsUsernameLocked,
                    IsCreator = user.IsCreator,
                    QuesStyle = user.QuesStyle,
                    QuesHowGotStarted = user.QuesHowGotStarted,
                    QuestWhatMotivatesYou = user.QuestWhatMotivatesYou,
                    Email = user.Email,
                    IsGetNotificationsActivity = user.IsGetNotificationsActivity,
                    IsGetNotificationsNews = user.IsGetNotificationsNews,
                    SocialTwitter = user.SocialTwitter,
                    SocialInstagram = user.SocialInstagram,
                    SocialFacebook = user.SocialFacebook,
                    SocialMedium = user.SocialMedium,
                    Website = user.Website
                });
            });

            api.MapPost("", async (UserProfileModel model, HttpContext context, Store store) =>
            {
                var user = store.User(context.Caller());
                if (user == null || !Validator.TryValidateObject(model, new ValidationContext(model), null, true))
                {
                    return new ActionResultModel { IsSuccess = false };
                }

                var newName = model.Username!.Trim();
                var renamed = !newName.Equals(user.UserName, StringComparison.Ordinal);
                if (renamed && (user.IsUsernameLocked || IsTaken(store, newName, user)))
                {
                    return new ActionResultModel { IsSuccess = false };
                }

                var cover = SaveImage(store, model.ImageBlobCover, model.ImageBlobCoverExtension);
                var avatar = SaveImage(store, model.ImageBlobProfile, model.ImageBlobProfileExtension);

                lock (store.Gate)
                {
                    if (renamed)
                    {
                        store.RenameUser(user, newName);
                    }
                    user.DisplayName = model.DisplayName!.Trim();
                    user.Description = model.Description ?? "";
                    user.IsCreator = model.IsCreator;
                    user.QuesStyle = model.QuesStyle;
                    user.QuesHowGotStarted = model.QuesHowGotStarted;
                    user.QuestWhatMotivatesYou = model.QuestWhatMotivatesYou;
                    user.Email = model.Email;
                    user.IsGetNotificationsActivity = model.IsGetNotificationsActivity;
                    user.IsGetNotificationsNews = model.IsGetNotificationsNews;
                    user.SocialTwitter = model.SocialTwitter;
                    user.SocialInstagram = model.SocialInstagram;
                    user.SocialFacebook = model.SocialFacebook;
                    user.SocialMedium = model.SocialMedium;
                    user.Website = model.Website;
                    if (cover != null) user.Cover = cover;
                    if (avatar != null) user.Avatar = avatar;
                }

                if (renamed)
                {
                    // The cookie carries the user name: hand out one with the new name.
                    await LoginApi.SignIn(context, newName);
                }
                return new ActionResultModel { IsSuccess = true };
            });

            api.MapGet("isurlavailable", (string? url, HttpContext context, Store store) =>
            {
                var caller = store.User(context.Caller());
                var name = (url ?? "").Trim();
                var valid = Regex.IsMatch(name, "^[A-Za-z0-9-]{1,18}$");
                return new SingleResultModel { IsSuccess = true, SingleBool = valid && !IsTaken(store, name, caller) };
            });
        }

        private static bool IsTaken(Store store, string name, UserRec? caller)
        {
            var holder = store.User(name);
            return holder != null && holder != caller;
        }

        private static string? SaveImage(Store store, string? base64, string? extension)
        {
            if (string.IsNullOrWhiteSpace(base64) || string.IsNullOrWhiteSpace(extension))
            {
                return null;
            }
            var file = store.SaveFile(extension, Store.ImageContentType(extension), Convert.FromBase64String(base64));
            return Store.FileUrl(file.Name);
        }
    }
}
